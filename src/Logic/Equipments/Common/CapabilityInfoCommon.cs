using System;
using System.Collections.Generic;
using Lorvolin.Bus.Asx.FW.Equipments;

namespace Lorvolin.Bus.Asx.Logic.Equipments.Common
{
    /// <summary>
    /// Reads what a camera model can do from its capability text (key=value lines), either the
    /// stored one (CapabilityInfoManager) or one just fetched from the camera.
    /// </summary>
    public static class CapabilityInfoCommon
    {
        public const string FishEyeCondition = "video_server.fisheye.supported";
        public const string MaxResolutionKey = "video_server.resolution.max";
        public const string Resolution4K2K = "3840x2160";

        /// <summary>Splits capability text into its key=value pairs.</summary>
        public static Dictionary<string, string> Parse(string data)
        {
            Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.Ordinal);
            if (data == null)
            {
                return values;
            }
            foreach (string rawLine in data.Split('\n'))
            {
                string line = rawLine.Trim();
                int equals = line.IndexOf('=');
                if (equals > 0)
                {
                    values[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
            }
            return values;
        }

        /// <summary>The stored capability of a model, parsed; empty for a model without an entry.</summary>
        public static Dictionary<string, string> GetStored(string dispCatalogName, string versionNo)
        {
            return Parse(CapabilityInfoManager.Instance.GetCapabilityData(dispCatalogName, versionNo));
        }

        /// <summary>True when the model's stored capability names a fisheye lens.</summary>
        public static bool CheckFishEyeFunction(string dispCatalogName, string versionNo)
        {
            return IsValue(GetStored(dispCatalogName, versionNo), FishEyeCondition, "yes");
        }

        /// <summary>True when the model's stored capability has 4K2K (3840x2160) as its largest resolution.</summary>
        public static bool Check4K2KCameraFunction(string dispCatalogName, string versionNo)
        {
            return IsValue(GetStored(dispCatalogName, versionNo), MaxResolutionKey, Resolution4K2K);
        }

        public static bool IsValue(IDictionary<string, string> capability, string key, string expected)
        {
            string value;
            return capability.TryGetValue(key, out value) && string.Equals(value, expected, StringComparison.OrdinalIgnoreCase);
        }
    }
}
