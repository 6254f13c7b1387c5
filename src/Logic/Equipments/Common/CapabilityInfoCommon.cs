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
        public const string TypeKey = "video_server.type";
        public const string PanTiltTypeKey = "video_server.cam_ctrl.type";
        public const string CompressionKey = "video_server.compression";

        /// <summary>The pan/tilt types that a camera may have.</summary>
        public static readonly string[] PanTiltTypes = { "fix", "ptz", "dome", "fisheye" };

        /// <summary>The compressions that a camera may have as its default (the first it lists).</summary>
        public static readonly string[] CompressTypes = { "h265", "h264", "jpeg" };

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

        /// <summary>True when capability is stored for the model and version (else the model's newest is used).</summary>
        public static bool ExistCapabilityInfo(string dispCatalogName, string versionNo)
        {
            return CapabilityInfoManager.Instance.ExistCapabilityInfo(dispCatalogName, versionNo);
        }

        /// <summary>True when capability of any version is stored for the model.</summary>
        public static bool ExistCapabilityInfo(string dispCatalogName)
        {
            return CapabilityInfoManager.Instance.ExistCapabilityInfo(dispCatalogName, null);
        }

        /// <summary>True when the model's stored capability says it is a camera.</summary>
        public static bool CheckCamera(string dispCatalogName, string versionNo)
        {
            return CheckCamera(GetStored(dispCatalogName, versionNo));
        }

        /// <summary>True when the capability says it is a camera.</summary>
        public static bool CheckCamera(IDictionary<string, string> capability)
        {
            return IsValue(capability, TypeKey, "camera");
        }

        /// <summary>True when the model's stored capability has a known pan/tilt type.</summary>
        public static bool CheckDefaultPanTiltType(string dispCatalogName, string versionNo)
        {
            return CheckDefaultPanTiltType(GetStored(dispCatalogName, versionNo));
        }

        /// <summary>True when the capability has a known pan/tilt type.</summary>
        public static bool CheckDefaultPanTiltType(IDictionary<string, string> capability)
        {
            string value;
            return capability.TryGetValue(PanTiltTypeKey, out value) && Array.IndexOf(PanTiltTypes, value.ToLowerInvariant()) >= 0;
        }

        /// <summary>True when the model's stored capability has a known default compression.</summary>
        public static bool CheckDefaultCompressType(string dispCatalogName, string versionNo)
        {
            return CheckDefaultCompressType(GetStored(dispCatalogName, versionNo));
        }

        /// <summary>True when the first compression the capability lists is a known one.</summary>
        public static bool CheckDefaultCompressType(IDictionary<string, string> capability)
        {
            string value;
            return capability.TryGetValue(CompressionKey, out value) &&
                Array.IndexOf(CompressTypes, value.Split(',')[0].Trim().ToLowerInvariant()) >= 0;
        }

        public static bool IsValue(IDictionary<string, string> capability, string key, string expected)
        {
            string value;
            return capability.TryGetValue(key, out value) && string.Equals(value, expected, StringComparison.OrdinalIgnoreCase);
        }
    }
}
