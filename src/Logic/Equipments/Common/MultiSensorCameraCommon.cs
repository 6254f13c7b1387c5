using Lorvolin.Bus.Asx.FW.Equipments;

namespace Lorvolin.Bus.Asx.Logic.Equipments.Common
{
    /// <summary>The multi-sensor cameras (model list "MultiSensorCamera" of ModelList.xml).</summary>
    public static class MultiSensorCameraCommon
    {
        /// <summary>True when the model name contains a multi-sensor model's name.</summary>
        public static bool IsMultiSensorCamera(string dispCatalogName)
        {
            return ModelList.ContainsAny("MultiSensorCamera", dispCatalogName);
        }
    }
}
