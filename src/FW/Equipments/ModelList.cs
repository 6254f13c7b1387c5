using System.Collections.Generic;
using System.IO;
using System.Xml;
using Lorvolin.Bus.Asx.FW.Common;

namespace Lorvolin.Bus.Asx.FW.Equipments
{
    /// <summary>
    /// The model lists that ship in ModelList.xml in the Data folder:
    /// &lt;list name="..."&gt;&lt;model name="..."/&gt;&lt;/list&gt;. The file is read once.
    /// </summary>
    internal static class ModelList
    {
        public const string FileName = "ModelList.xml";

        private static readonly object _lock = new object();
        private static Dictionary<string, List<string>> _lists;

        /// <summary>A copy of the names of a list; empty for a list that the file does not hold.</summary>
        public static List<string> Get(string listName)
        {
            lock (_lock)
            {
                if (_lists == null)
                {
                    _lists = Read(Path.Combine(ConstantManager.GetApplicationXmlPath(), FileName));
                }
                List<string> names;
                return _lists.TryGetValue(listName, out names) ? new List<string>(names) : new List<string>();
            }
        }

        /// <summary>True when the name contains a name of the list; false for null.</summary>
        public static bool ContainsAny(string listName, string name)
        {
            return name != null && Get(listName).Exists(model => name.Contains(model));
        }

        private static Dictionary<string, List<string>> Read(string filePath)
        {
            XmlDocument document = new XmlDocument();
            document.Load(filePath);
            Dictionary<string, List<string>> lists = new Dictionary<string, List<string>>();
            foreach (XmlElement list in document.GetElementsByTagName("list"))
            {
                List<string> names = new List<string>();
                foreach (XmlElement model in list.GetElementsByTagName("model"))
                {
                    names.Add(model.GetAttribute("name"));
                }
                lists[list.GetAttribute("name")] = names;
            }
            return lists;
        }
    }
}
