using System.Collections.Generic;
using Lorvolin.Bus.Asx.FW.CgiLib;
using Lorvolin.Bus.Asx.FW.Common;

namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>
    /// Sends the setting CGIs of a recorder that work on a logon session (UID): the session UID
    /// alone authorizes them, so no credentials are sent.
    /// </summary>
    public class SendCgiForEquipmentSetting
    {
        public SendCgiForEquipmentSetting()
        {
        }

        /// <summary>
        /// A sender for the recorder's user. The CGIs sent here need neither the credentials nor
        /// binaryPassword, the password of the settings file exchange.
        /// </summary>
        public SendCgiForEquipmentSetting(string userName, string password, string binaryPassword)
        {
        }

        /// <summary>Ends the logon session of the UID on the recorder.</summary>
        public void ReleaseRecorderUId(HttpConnection connection, string recorderUid)
        {
            CgiSender.Instance.CallCgi(connection, "Recorder_ReleaseUid_Cgi", CgiSender.GetRandomValue, UidArgument(recorderUid));
        }

        /// <summary>
        /// Asks the recorder on its secure HTTPS port for the cipher key of its cameras; the key
        /// is null when the recorder did not give it.
        /// </summary>
        public CipherInfoData SendCgiSetCipherRecorder(string ipAddress, int secHttpsPort, string proxyHostName, int proxyPort,
            bool useProxy, string recorderUid, bool ssl, HttpConnection.AuthenticationType authentication)
        {
            HttpConnection connection = new HttpConnection(ipAddress, secHttpsPort, proxyHostName, proxyPort, useProxy,
                null, SecureStringConverter.Encode(null), ssl, authentication);
            return (CipherInfoData)CgiSender.Instance.CallCgi(connection, "Recorder_SetCipher_Cgi", CgiSender.GetRandomValue, UidArgument(recorderUid));
        }

        private static Dictionary<string, string> UidArgument(string recorderUid)
        {
            return new Dictionary<string, string> { { "uid", recorderUid } };
        }
    }

    /// <summary>The cipher key that a recorder gives its cameras.</summary>
    public class CipherInfoData
    {
        public CipherInfoData(string cipherKey)
        {
            CipherKey = cipherKey;
        }

        /// <summary>The key (CameraModel.CipherKey); null when the recorder did not give one.</summary>
        public string CipherKey { get; private set; }
    }

    /// <summary>The cipher CGI of a recorder: the key ("key").</summary>
    public class CipherCgiRetAnalyzer : KeyValueCgiRetAnalyzer
    {
        protected override object Create(CatalogInfoCallCgiResult result, IDictionary<string, string> values)
        {
            return new CipherInfoData(Value(values, "key"));
        }
    }
}
