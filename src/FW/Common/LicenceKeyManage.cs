using System.Collections.Generic;
using Microsoft.Win32;
using Lorvolin.Bus.Asx.FW.APLogLib;

namespace Lorvolin.Bus.Asx.FW.Common
{
    /// <summary>
    /// The registered licence keys: the main keys (edition) and the option keys.
    /// A key is registered under HKLM\SOFTWARE\Lorvolin\ASM300, value LicenceKey. No key ships
    /// with the product and none is made here: without a key that the product's key server
    /// signed, nothing counts as registered, and every check runs unlicensed.
    /// </summary>
    public class LicenceKeyManage
    {
        /// <summary>Licensed options. Names that callers write for one option share one value.</summary>
        public enum OptionFunction
        {
            OPTION_MULTICAMERA_MAXCAMERA_32 = 1,
            OPT_BLUE_STAR_50 = 2,
            MOBILE_CONNECT = 3,
            ASMX200_MANUAL_DOWNLOAD = 4,
            // the direct connection to a VI server
            VIConnection = 5,
            ViewInsightSetup = VIConnection,
            ASDVI = VIConnection,
            Edge = VIConnection,
            IPSv = VIConnection,
            // a secure-device edition may register more than the ASF900 model
            AXF900Individual = 6,
            FailoverOption = AXF900Individual,
            EXSeriesDevice = AXF900Individual,
            HDVoffice = AXF900Individual,
            CAL_VA = AXF900Individual,
        }

        /// <summary>Edition categories of a main key.</summary>
        public enum SystemType
        {
            ASMR2_RENEWAL = 5,
        }

        public const string RegistryKeyPath = "SOFTWARE\\Lorvolin\\ASM300";
        public const string RegistryValueName = "LicenceKey";

        private static readonly object _lock = new object();
        private static LicenceKeyManage _instance;

        private readonly List<RegistKeyInfoMain> _registKeyInfoMain = new List<RegistKeyInfoMain>();
        private readonly List<OptionFunction> _optionList = new List<OptionFunction>();

        private LicenceKeyManage()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryKeyPath))
            {
                object registered = key == null ? null : key.GetValue(RegistryValueName);
                if (registered != null)
                {
                    APLog.Print(APLog.TRACE, APLog.LogLevel.Warn, "LicenceKeyManage: the registered key cannot be verified; running unlicensed.");
                }
            }
        }

        public static LicenceKeyManage Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new LicenceKeyManage();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>All verified main keys.</summary>
        public List<RegistKeyInfoMain> RegistKeyInfoMain
        {
            get { return _registKeyInfoMain; }
        }

        /// <summary>The main key in force; an unregistered one (category 0) when no key is verified.</summary>
        public RegistKeyInfoMain RegistKeyInfoMainRegisted
        {
            get { return _registKeyInfoMain.Count > 0 ? _registKeyInfoMain[0] : new RegistKeyInfoMain(); }
        }

        /// <summary>The options of the verified option keys.</summary>
        public ICollection<OptionFunction> OptionList
        {
            get { return _optionList.AsReadOnly(); }
        }

        /// <summary>Raises the device limits by the counts of the verified option keys.</summary>
        public void GetOptionInfoCountFromRegistKeyInfoOptionList(ref int maxRecorder, ref int maxCamera, ref int maxEncoder, ref int maxNetworkMic)
        {
            foreach (RegistKeyInfoMain main in _registKeyInfoMain)
            {
                maxRecorder += main.RecorderCount;
                maxCamera += main.CameraCount;
                maxEncoder += main.EncoderCount;
                maxNetworkMic += main.NetworkMicCount;
            }
        }
    }

    /// <summary>One registered main key.</summary>
    public class RegistKeyInfoMain
    {
        /// <summary>The edition category; 0 when nothing is registered.</summary>
        public int Category { get; set; }

        public int RecorderCount { get; set; }
        public int CameraCount { get; set; }
        public int EncoderCount { get; set; }
        public int NetworkMicCount { get; set; }
    }
}
