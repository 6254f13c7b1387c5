using System.Collections.Generic;

namespace DataModel.DeviceEditorDataModel
{
    /// <summary>
    /// The secure (encrypted connection) information of a recorder: its secure connection mode,
    /// HTTPS port, licences, and per camera (index 0 = channel 1) the HTTPS and encryption states.
    /// </summary>
    public class SecureInfoData
    {
        public SecureInfoData(int secConnection, int secHttpsPort, int totalLicenses, int settedLicenses,
            List<int> httpsStatusList, List<int> encStatusList)
        {
            SecConnection = secConnection;
            SecHttpsPort = secHttpsPort;
            TotalLicenses = totalLicenses;
            SettedLicenses = settedLicenses;
            HttpsStatusList = httpsStatusList;
            EncStatusList = encStatusList;
        }

        public int SecConnection { get; private set; }
        public int SecHttpsPort { get; private set; }
        /// <summary>The number of secure licences the recorder holds.</summary>
        public int TotalLicenses { get; private set; }
        /// <summary>The number of secure licences given to cameras.</summary>
        public int SettedLicenses { get; private set; }
        public List<int> HttpsStatusList { get; private set; }
        /// <summary>The encryption state of each camera (CameraModel.Cipher).</summary>
        public List<int> EncStatusList { get; private set; }
    }
}
