using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Lorvolin.Bus.Asx.FW.Common;

namespace Lorvolin.Bus.Asx.FW.Equipments
{
    /// <summary>
    /// The capability information of camera models: per model (display catalog name) and firmware
    /// version, the capability text a camera reports (key=value lines). It is kept in the
    /// capability file (FileName), made from the shipped one (FileNameBase), and a backup carries it:
    /// &lt;capabilityInfo&gt;&lt;special name="..."/&gt;&lt;camera name="..." version="..." xmlVersion="..."&gt;text&lt;/camera&gt;&lt;/capabilityInfo&gt;.
    /// Entries fetched from a device while registering it are added as temporary ones.
    /// </summary>
    public partial class CapabilityInfoManager
    {
        public const string CapabilityFileName = "CapabilityInfo.xml";

        private static readonly object _lock = new object();
        private static CapabilityInfoManager _instance;

        private List<Entry> _entries;
        private List<string> _specialNames;
        private readonly List<Entry> _temps = new List<Entry>();

        private sealed class Entry
        {
            public string Name;
            public string Version;
            public float XmlVersion;
            public string Data;
        }

        private CapabilityInfoManager()
        {
            Load();
        }

        public static CapabilityInfoManager Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new CapabilityInfoManager();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>The capability file in use.</summary>
        public static string FileName
        {
            get { return ConstantManager.ApplicationDataPath + "\\" + CapabilityFileName; }
        }

        /// <summary>The shipped capability file that FileName is made from.</summary>
        public static string FileNameBase
        {
            get { return ConstantManager.GetApplicationXmlPath() + "\\" + CapabilityFileName; }
        }

        /// <summary>The version parts of the current database server; null when unknown (SQLite has none).</summary>
        public static string[] SQLServerVersion { get; set; }

        /// <summary>The version parts of the database server of a backup; null when unknown.</summary>
        public static string[] SQLServerVersionBackup { get; set; }

        /// <summary>Reads the capability file again (FileNameBase while FileName does not exist).</summary>
        public void Load()
        {
            string path = File.Exists(FileName) ? FileName : FileNameBase;
            XmlDocument document = new XmlDocument();
            document.Load(path);
            List<Entry> entries = new List<Entry>();
            foreach (XmlElement camera in document.GetElementsByTagName("camera"))
            {
                entries.Add(new Entry
                {
                    Name = camera.GetAttribute("name"),
                    Version = camera.GetAttribute("version"),
                    XmlVersion = float.Parse(camera.GetAttribute("xmlVersion"), CultureInfo.InvariantCulture),
                    Data = camera.InnerText,
                });
            }
            List<string> specialNames = new List<string>();
            foreach (XmlElement special in document.GetElementsByTagName("special"))
            {
                specialNames.Add(special.GetAttribute("name"));
            }
            lock (_lock)
            {
                _entries = entries;
                _specialNames = specialNames;
            }
        }

        /// <summary>
        /// The capability text of a model: the entry of that version, else the model's entry of
        /// the highest capability version; null for a model without an entry.
        /// </summary>
        public string GetCapabilityData(string dispCatalogName, string version)
        {
            Entry entry = Find(dispCatalogName, version) ?? FindNewest(dispCatalogName);
            return entry == null ? null : entry.Data;
        }

        /// <summary>True when the model has an entry (of that version, when one is given).</summary>
        public bool ExistCapabilityInfo(string dispCatalogName, string version)
        {
            return version == null ? FindNewest(dispCatalogName) != null : Find(dispCatalogName, version) != null;
        }

        /// <summary>Adds capability text fetched from a device as a temporary entry.</summary>
        public void AddTemp(string dispCatalogName, string version, string data)
        {
            lock (_lock)
            {
                _temps.RemoveAll(e => e.Name == dispCatalogName && e.Version == version);
                _temps.Add(new Entry { Name = dispCatalogName, Version = version, XmlVersion = 0f, Data = data });
            }
        }

        /// <summary>The capability version of the model's newest stored entry; 0 when there is none.</summary>
        public float GetXmlVersion(string dispCatalogName)
        {
            Entry entry = FindNewest(dispCatalogName);
            return entry == null ? 0f : entry.XmlVersion;
        }

        /// <summary>True for a model whose stored capability may be older than the camera's firmware.</summary>
        public bool CheckSpecialDispCatalogName(string dispCatalogName)
        {
            lock (_lock)
            {
                return dispCatalogName != null && _specialNames.Exists(name => dispCatalogName.Contains(name));
            }
        }

        private Entry Find(string name, string version)
        {
            lock (_lock)
            {
                return _entries.Find(e => e.Name == name && e.Version == version)
                    ?? _temps.Find(e => e.Name == name && e.Version == version);
            }
        }

        private Entry FindNewest(string name)
        {
            lock (_lock)
            {
                Entry newest = null;
                foreach (Entry entry in _entries)
                {
                    if (entry.Name == name && (newest == null || entry.XmlVersion > newest.XmlVersion))
                    {
                        newest = entry;
                    }
                }
                return newest ?? _temps.Find(e => e.Name == name);
            }
        }
    }
}
