using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Lorvolin.Bus.Asx.FW.Common;

namespace Lorvolin.Bus.Asx.FW.Equipments
{
    /// <summary>
    /// Which camera models a recorder series takes, from the shipped support table
    /// RecorderSupportModel.xml: &lt;recorder name="..."&gt;&lt;camera model="..." version="..."/&gt;&lt;/recorder&gt;.
    /// A recorder belongs to the first series whose name its display catalog name contains; a
    /// camera model is taken from the recorder firmware version given with it on.
    /// </summary>
    public class RecorderSettingManager
    {
        public const string SupportFileName = "RecorderSupportModel.xml";

        private static RecorderSettingManager _instance;

        private readonly List<KeyValuePair<string, Dictionary<string, string>>> _series = new List<KeyValuePair<string, Dictionary<string, string>>>();

        private RecorderSettingManager(string filePath)
        {
            XmlDocument document = new XmlDocument();
            document.Load(filePath);
            foreach (XmlElement recorder in document.GetElementsByTagName("recorder"))
            {
                Dictionary<string, string> cameras = new Dictionary<string, string>();
                foreach (XmlElement camera in recorder.GetElementsByTagName("camera"))
                {
                    cameras[camera.GetAttribute("model")] = camera.GetAttribute("version");
                }
                _series.Add(new KeyValuePair<string, Dictionary<string, string>>(recorder.GetAttribute("name"), cameras));
            }
        }

        /// <summary>The table read by the last Initialize; null before it.</summary>
        public static RecorderSettingManager Instance
        {
            get { return _instance; }
        }

        /// <summary>Reads the support table.</summary>
        public static void Initialize()
        {
            _instance = new RecorderSettingManager(Path.Combine(ConstantManager.GetApplicationXmlPath(), SupportFileName));
        }

        /// <summary>
        /// True when the recorder of that firmware version takes the camera model; a recorder of
        /// no series in the table takes every model.
        /// </summary>
        public bool IsSupportModel(string recorderDispCatalogName, string recorderVersionNo, string cameraModel)
        {
            KeyValuePair<string, Dictionary<string, string>> series = _series.Find(s => recorderDispCatalogName.Contains(s.Key));
            if (series.Value == null)
            {
                return true;
            }
            string fromVersion;
            return series.Value.TryGetValue(cameraModel, out fromVersion) && CompareVersion(recorderVersionNo, fromVersion) >= 0;
        }

        /// <summary>Compares versions such as "2.10" part by part as numbers; characters other than digits and dots are left out.</summary>
        private static int CompareVersion(string x, string y)
        {
            int[] a = VersionParts(x);
            int[] b = VersionParts(y);
            for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
            {
                int difference = (i < a.Length ? a[i] : 0) - (i < b.Length ? b[i] : 0);
                if (difference != 0)
                {
                    return difference;
                }
            }
            return 0;
        }

        private static int[] VersionParts(string version)
        {
            string[] parts = version.Split('.');
            int[] numbers = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                string digits = new string(Array.FindAll(parts[i].ToCharArray(), char.IsDigit));
                numbers[i] = digits.Length == 0 ? 0 : int.Parse(digits, CultureInfo.InvariantCulture);
            }
            return numbers;
        }
    }
}
