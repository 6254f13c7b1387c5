using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Xml;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.Logic.Equipments.Common;

namespace Lorvolin.Bus.Asx.Logic
{
    /// <summary>
    /// The equipment types that the product supports, read once from EquipmentType.xml in the Data
    /// folder: &lt;type kind="..." catalogName="..." dispCatalogName="..." minVersion="..."&gt; with
    /// &lt;info key="..." value="..."/&gt; and &lt;command name="..." class="..."/&gt; elements.
    /// </summary>
    public class EquipmentManager
    {
        public const string FileName = "EquipmentType.xml";

        private static readonly object _lock = new object();
        private static EquipmentManager _instance;

        private readonly List<EquipmentType> _types = new List<EquipmentType>();

        private EquipmentManager(string filePath)
        {
            XmlDocument document = new XmlDocument();
            document.Load(filePath);
            foreach (XmlElement type in document.GetElementsByTagName("type"))
            {
                _types.Add(new EquipmentType(type.GetAttribute("kind"), type.GetAttribute("catalogName"), type.GetAttribute("dispCatalogName"),
                    ToVersion(type.GetAttribute("minVersion")), ReadPairs(type, "info", "key", "value"), ReadPairs(type, "command", "name", "class")));
            }
        }

        public static EquipmentManager Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new EquipmentManager(Path.Combine(ConstantManager.GetApplicationXmlPath(), FileName));
                    }
                    return _instance;
                }
            }
        }

        /// <summary>The types of a kind ("Recorder", "Encoder", "Camera", "Decoder", "FMServer", "NetworkMic", "POS").</summary>
        public Collection<EquipmentType> FindEquipmentTypeCollection(string kind)
        {
            return new Collection<EquipmentType>(_types.FindAll(t => t.Kind == kind));
        }

        /// <summary>The type of a catalog name that supports the version; ArgumentException when there is none.</summary>
        public EquipmentType GetEquipmentType(string catalogName, string version)
        {
            double versionNumber = ToVersion(version);
            EquipmentType type = _types.Find(t => t.CatalogName == catalogName && t.MinVersion <= versionNumber);
            if (type == null)
            {
                throw new ArgumentException(string.Format("No equipment type {0} of version {1}", catalogName, version));
            }
            return type;
        }

        /// <summary>The catalog name of a display name; the display name itself when no type has it.</summary>
        public string GetCatalogName(string dispCatalogName)
        {
            EquipmentType type = _types.Find(t => t.DispCatalogName == dispCatalogName);
            return type == null ? dispCatalogName : type.CatalogName;
        }

        /// <summary>A version text ("2.10") as a number; -1 when it is none.</summary>
        private static double ToVersion(string version)
        {
            double number;
            return double.TryParse(version, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : -1;
        }

        private static Dictionary<string, string> ReadPairs(XmlElement type, string tag, string keyName, string valueName)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>();
            foreach (XmlElement element in type.GetElementsByTagName(tag))
            {
                pairs[element.GetAttribute(keyName)] = element.GetAttribute(valueName);
            }
            return pairs;
        }
    }
}
