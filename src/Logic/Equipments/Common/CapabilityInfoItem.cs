using System.Collections.Generic;

namespace Lorvolin.Bus.Asx.Logic.Equipments.Common
{
    /// <summary>The capability of a camera as the capability CGI gave it.</summary>
    public class CapabilityInfoItem
    {
        public CapabilityInfoItem(CapabilityCgiResult result, string data)
        {
            Result = result;
            Data = data;
            ConvertedData = CapabilityInfoCommon.Parse(data);
        }

        public CapabilityCgiResult Result { get; private set; }

        /// <summary>The capability text (key=value lines); null when none came.</summary>
        public string Data { get; private set; }

        /// <summary>The capability text's key=value pairs.</summary>
        public Dictionary<string, string> ConvertedData { get; private set; }
    }
}
