using System.Text.RegularExpressions;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>Helpers on the names of devices.</summary>
    public static class DeviceSettingCommon
    {
        private static readonly Regex MakerPrefix = new Regex("^..-", RegexOptions.Singleline);

        /// <summary>The bare model of a display catalog name: without its two-letter prefix and hyphen ("AB-X100" gives "X100").</summary>
        public static string SplitCameraModelName(string dispCatalogName)
        {
            return MakerPrefix.Replace(dispCatalogName, "");
        }
    }
}
