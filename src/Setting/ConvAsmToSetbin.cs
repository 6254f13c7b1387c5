using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// Converts a camera model to the camera type of a recorder's settings file, from the table
    /// SetbinModel.xml in the Data folder (read once): &lt;camera name="..." option="..." code="..."
    /// disp="..." method="..." capVer="..."/&gt; rows, and &lt;recorder id="..."/&gt; rows that name the
    /// firmware versions from which a recorder model has an optional field of the file.
    /// </summary>
    public static class ConvAsmToSetbin
    {
        private const string FileName = "SetbinModel.xml";

        private static readonly object _lock = new object();
        private static List<XmlElement> _rows;

        /// <summary>The model name that the settings file uses: the display catalog name without its maker prefix ("WV-S4551" gives "S4551").</summary>
        public static string AdjustModelNameForRegistCamera(EquipmentSettingType equipmentSettingType, string dispCatalogName,
            AdvancedSettingViewModel.ImagePatternType imagePattern, int encChannelId, bool flag)
        {
            return DeviceSettingCommon.SplitCameraModelName(dispCatalogName);
        }

        /// <summary>
        /// The recorder's camera type code (modelCd), display string, recording method (typeCd) and
        /// capability version of a model in the variant that optionStr names ("" for the default one);
        /// false when the table does not hold it.
        /// </summary>
        public static bool GetConvertedData(int compressType, int recModelID, string convertedName, string cameraVersionNo,
            string recorderVersion, AdvancedSettingViewModel.ImagePatternType imagePattern, int encChannelId,
            ConstantManager.DestinationType destination, int recResolution, string optionStr,
            out int capVer, out int modelCd, out string dispModelStr, out int typeCd)
        {
            XmlElement row = Rows("camera").FirstOrDefault(r => r.GetAttribute("name") == convertedName && r.GetAttribute("option") == optionStr);
            capVer = Number(row, "capVer");
            modelCd = Number(row, "code");
            typeCd = Number(row, "method");
            dispModelStr = row == null ? null : row.GetAttribute("disp");
            return row != null;
        }

        /// <summary>The option of the model's variant whose code is camType; "" when camType is no variant of the model.</summary>
        public static string GetOption(string convertedName, int camType)
        {
            XmlElement row = Rows("camera").FirstOrDefault(r => r.GetAttribute("name") == convertedName && Number(r, "code") == camType);
            return row == null ? "" : row.GetAttribute("option");
        }

        /// <summary>True when the recorder model has the field (an attribute of its row) from its firmware version on.</summary>
        public static bool HasRecorderField(int recModelID, string version, string field)
        {
            XmlElement row = Rows("recorder").FirstOrDefault(r => Number(r, "id") == recModelID && r.HasAttribute(field));
            double from, current;
            return row != null && double.TryParse(row.GetAttribute(field), NumberStyles.Float, CultureInfo.InvariantCulture, out from)
                && double.TryParse(version, NumberStyles.Float, CultureInfo.InvariantCulture, out current) && current >= from;
        }

        private static IEnumerable<XmlElement> Rows(string name)
        {
            lock (_lock)
            {
                if (_rows == null)
                {
                    XmlDocument document = new XmlDocument();
                    document.Load(Path.Combine(ConstantManager.GetApplicationXmlPath(), FileName));
                    _rows = document.DocumentElement.ChildNodes.OfType<XmlElement>().ToList();
                }
                return _rows.Where(r => r.Name == name);
            }
        }

        private static int Number(XmlElement row, string name)
        {
            return row == null || !row.HasAttribute(name) ? 0 : int.Parse(row.GetAttribute(name), CultureInfo.InvariantCulture);
        }
    }
}
