using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Lorvolin.Bus.Asx.FW.Common
{
    /// <summary>
    /// The product's constants. They are read once from Constant.xml in the application's
    /// Data folder: &lt;constant name="..." value="..."/&gt; elements.
    /// </summary>
    public class ConstantManager
    {
        /// <summary>Product lineups; the number is the EXE_DISTINCTION the lineup writes to T_MVERSION.</summary>
        public enum LineupValue
        {
            ASM300 = 300,
            ASM290 = 290,
            ES2 = 310,
        }

        /// <summary>Destinations. Names that callers write in different styles share one value.</summary>
        public enum DestinationType
        {
            Recorder = 0,
            Europe = Recorder,
            Monitoring = 1,
            Global = Monitoring,
        }

        public const string ConstantFileName = "Constant.xml";

        private static readonly object _lock = new object();
        private static ConstantManager _instance;

        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        private ConstantManager(string filePath)
        {
            XmlDocument document = new XmlDocument();
            document.Load(filePath);
            foreach (XmlElement element in document.GetElementsByTagName("constant"))
            {
                _values[element.GetAttribute("name")] = element.GetAttribute("value");
            }
        }

        public static ConstantManager Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new ConstantManager(Path.Combine(GetApplicationXmlPath(), ConstantFileName));
                    }
                    return _instance;
                }
            }
        }

        /// <summary>The product's folder in the common application data ("...\Lorvolin\ASM300").</summary>
        public static string ApplicationDataPath
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Lorvolin\\ASM300";
            }
        }

        /// <summary>The folder of the default database files, without a trailing separator.</summary>
        public static string GetBackupPath()
        {
            return ApplicationDataPath + "\\Backup";
        }

        /// <summary>The folder of the files that ship with the application (constants, schemas, model lists).</summary>
        public static string GetApplicationXmlPath()
        {
            return Path.GetDirectoryName(typeof(ConstantManager).Assembly.Location) + "\\Data";
        }

        public static LineupValue Lineup
        {
            get { return (LineupValue)Enum.Parse(typeof(LineupValue), Instance.GetAsString("Lineup")); }
        }

        public static DestinationType Destination
        {
            get { return (DestinationType)Enum.Parse(typeof(DestinationType), Instance.GetAsString("Destination")); }
        }

        /// <summary>The licensed options.</summary>
        public static ICollection<LicenceKeyManage.OptionFunction> OptionList
        {
            get { return LicenceKeyManage.Instance.OptionList; }
        }

        /// <summary>The constant of that name; KeyNotFoundException when there is none.</summary>
        public string GetAsString(string key)
        {
            string value;
            if (!_values.TryGetValue(key, out value))
            {
                throw new KeyNotFoundException("No constant named " + key);
            }
            return value;
        }

        public int GetAsInt(string key)
        {
            return int.Parse(GetAsString(key), CultureInfo.InvariantCulture);
        }
    }
}
