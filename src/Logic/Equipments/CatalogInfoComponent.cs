/*
 * Reads six kinds of catalog information from a device. Each getter names its CGI key, passes it
 * with the connection to CgiSender, and casts the returned object to that part's data type. The
 * type of the returned object depends on the analyzer that handles the key.
 */
using Lorvolin.Bus.Asx.FW.CgiLib;

namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>The "CatalogInfo" command of the equipment types: reads each part with its CGI (Cgi.xml).</summary>
    public class CatalogInfoComponent : ICatalogInfo
    {
        public HdrInfoData GetHdrInfo(HttpConnection connection, string dispCatalogName, string catalogName, GetSecureInfoData secureInfo, string cameraName)
        {
            // The cast works only if the analyzer for this key builds an HdrInfoData; any other
            // object throws InvalidCastException.
            return (HdrInfoData)Call(connection, "HdrInfo_Cgi");
        }

        public SummerInfoData GetSummerInfo(HttpConnection connection)
        {
            return (SummerInfoData)Call(connection, "SummerInfo_Cgi");
        }

        public TerminalInfoData GetTerminalInfo(HttpConnection connection)
        {
            return (TerminalInfoData)Call(connection, "TerminalInfo_Cgi");
        }

        public ServerNodeInfoData GetNodeInfo(HttpConnection connection)
        {
            return (ServerNodeInfoData)Call(connection, "NodeInfo_Cgi");
        }

        public NetworkMicInfoData GetNetworkMicInfo(HttpConnection connection, GetSecureInfoData secureInfo)
        {
            return (NetworkMicInfoData)Call(connection, "NetworkMicInfo_Cgi");
        }

        public FailOverInfoData GetFailOverInfo(HttpConnection connection)
        {
            return (FailOverInfoData)Call(connection, "FailOverInfo_Cgi");
        }

        private static object Call(HttpConnection connection, string cgiKey)
        {
            // All six getters call CgiSender through here, so a change in how it is called affects
            // them all.
            return CgiSender.Instance.CallCgi(connection, cgiKey, CgiSender.GetRandomValue);
        }
    }
}
