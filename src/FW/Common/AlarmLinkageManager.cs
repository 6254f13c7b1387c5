using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Lorvolin.Bus.Asx.FW.Common
{
    /// <summary>
    /// The alarm types that an alarm linkage (T_MALARM_LINKAGE.ALARM_TYPE) may name. They are read
    /// once from AlarmLinkage.xml in the application's Data folder: &lt;alarm id="..."/&gt; elements.
    /// </summary>
    public class AlarmLinkageManager
    {
        public const string AlarmLinkageFileName = "AlarmLinkage.xml";

        private static readonly object _lock = new object();
        private static AlarmLinkageManager _instance;

        private readonly Dictionary<int, AlarmLinkageInfo> _alarmLinkageInfoList = new Dictionary<int, AlarmLinkageInfo>();

        private AlarmLinkageManager(string filePath)
        {
            XmlDocument document = new XmlDocument();
            document.Load(filePath);
            foreach (XmlElement element in document.GetElementsByTagName("alarm"))
            {
                int id = int.Parse(element.GetAttribute("id"), CultureInfo.InvariantCulture);
                _alarmLinkageInfoList[id] = new AlarmLinkageInfo { AlarmID = id };
            }
        }

        public static AlarmLinkageManager Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new AlarmLinkageManager(Path.Combine(ConstantManager.GetApplicationXmlPath(), AlarmLinkageFileName));
                    }
                    return _instance;
                }
            }
        }

        /// <summary>The known alarm types, keyed by their ID.</summary>
        public IDictionary<int, AlarmLinkageInfo> AlrarmLinkageInfoList
        {
            get { return _alarmLinkageInfoList; }
        }
    }

    /// <summary>One alarm type that an alarm linkage may name.</summary>
    public class AlarmLinkageInfo
    {
        public int AlarmID { get; set; }
    }
}
