using System.Collections.Generic;
using Lorvolin.Bus.Asx.FW.Equipments;

namespace Lorvolin.Bus.Asx.Logic.Setting.Common
{
    /// <summary>The camera models that may be connected over RS485 (model list "RS485Camera" of ModelList.xml).</summary>
    public class RS485Camera : LoadedModelList
    {
        private static readonly RS485Camera _instance = new RS485Camera();

        private RS485Camera()
            : base("RS485Camera")
        {
        }

        public static RS485Camera Instance
        {
            get { return _instance; }
        }

        /// <summary>The model names that Load read.</summary>
        public IEnumerable<string> RS485CameraCollection()
        {
            return Names();
        }
    }
}
