/*
 * Keeps Registry.xml in memory as named RegistryKey objects and writes them back one key at a
 * time. Instance builds the single store on first use, and the constructor reads the file through
 * Reload. GetKey hands out one object per name, creating an empty one for a name the file lacks.
 * Reload folds the file into the existing objects, and Save rereads the file and rewrites only the
 * given key. One static lock guards creation, lookup, reload and save.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Lorvolin.Bus.Asx.FW.Common;

namespace Lorvolin.Bus.Asx.FW.RegistryLib
{
    /// <summary>
    /// The product's settings store: Registry.xml in the application data folder, with
    /// &lt;key name="..."&gt;&lt;value name="..."&gt;text&lt;/value&gt;&lt;/key&gt; elements.
    /// Its defaults ship in the Data folder and the setup installs them.
    /// </summary>
    public class RegistryFolder
    {
        public const string FileName = "Registry.xml";

        private static readonly object _lock = new object();
        private static RegistryFolder _instance;

        private readonly Dictionary<string, RegistryKey> _keys = new Dictionary<string, RegistryKey>();

        private RegistryFolder()
        {
            // Instance already holds _lock here, but Monitor locks are reentrant, so Reload can
            // take it again without blocking.
            Reload();
        }

        public static RegistryFolder Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new RegistryFolder();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>The file of the store.</summary>
        public static string FilePath
        {
            get { return ConstantManager.ApplicationDataPath + "\\" + FileName; }
        }

        /// <summary>The key of that name; the same object on every call until Reload.</summary>
        public RegistryKey GetKey(string keyName)
        {
            lock (_lock)
            {
                RegistryKey key;
                // A name missing from the file still gets a key, with no values, so callers never
                // receive null.
                if (!_keys.TryGetValue(keyName, out key))
                {
                    key = new RegistryKey(this, keyName, new Dictionary<string, string>());
                    _keys.Add(keyName, key);
                }
                return key;
            }
        }

        /// <summary>Reads the store again from its file; changes not saved are lost.</summary>
        public void Reload()
        {
            lock (_lock)
            {
                XmlDocument document = Load();
                // A missing file reads as an empty registry root through Load, so this loop then
                // adds nothing.
                foreach (XmlElement keyElement in document.DocumentElement.GetElementsByTagName("key"))
                {
                    Dictionary<string, string> values = new Dictionary<string, string>();
                    foreach (XmlElement valueElement in keyElement.GetElementsByTagName("value"))
                    {
                        values[valueElement.GetAttribute("name")] = valueElement.InnerText;
                    }
                    string name = keyElement.GetAttribute("name");
                    RegistryKey key;
                    // An object already handed out is updated in place, so callers keep it; keys
                    // not in the file are left as they are.
                    if (_keys.TryGetValue(name, out key))
                    {
                        key.Replace(values);
                    }
                    else
                    {
                        _keys.Add(name, new RegistryKey(this, name, values));
                    }
                }
            }
        }

        /// <summary>Writes the values of one key to the file; the other keys stay as they are there.</summary>
        internal void Save(RegistryKey key, IDictionary<string, string> values)
        {
            lock (_lock)
            {
                XmlDocument document = Load();
                XmlElement keyElement = null;
                // The loop does not stop at the first match, so with duplicate key elements the
                // last one is rewritten.
                foreach (XmlElement element in document.DocumentElement.GetElementsByTagName("key"))
                {
                    if (element.GetAttribute("name") == key.Name)
                    {
                        keyElement = element;
                    }
                }
                if (keyElement == null)
                {
                    keyElement = document.CreateElement("key");
                    keyElement.SetAttribute("name", key.Name);
                    document.DocumentElement.AppendChild(keyElement);
                }
                // RemoveAll drops the attributes as well as the children, which is why the name is
                // set again on the next line.
                keyElement.RemoveAll();
                keyElement.SetAttribute("name", key.Name);
                foreach (KeyValuePair<string, string> pair in values)
                {
                    XmlElement valueElement = document.CreateElement("value");
                    valueElement.SetAttribute("name", pair.Key);
                    valueElement.InnerText = pair.Value;
                    keyElement.AppendChild(valueElement);
                }
                // This creates the application data folder when it is missing, so the first save
                // can write the file.
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                document.Save(FilePath);
            }
        }

        private static XmlDocument Load()
        {
            XmlDocument document = new XmlDocument();
            // Without this check a missing file would make XmlDocument.Load throw; instead Save
            // starts a new document with just the root.
            if (File.Exists(FilePath))
            {
                document.Load(FilePath);
            }
            else
            {
                document.AppendChild(document.CreateElement("registry"));
            }
            return document;
        }
    }
}
