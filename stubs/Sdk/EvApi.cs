// Stand-in for the recorder server SDK ASM970.Lib.EvApi (not the vendor's code): the members that
// the library calls. It asks the device stand-in for its server information (GET /evapi/serverinfo).
using System.Collections.Generic;

namespace ASM970.Lib.EvApi
{
    /// <summary>A session with a recorder server.</summary>
    public class UserEvAPI
    {
        private Dictionary<string, string> _serverInfo;

        public string IPAddr { get; set; }
        public ushort Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        /// <summary>Logs on to the server: 0 when it accepted the user, -1 otherwise.</summary>
        public int Open()
        {
            _serverInfo = SdkHttp.Get(IPAddr, Port, "/evapi/serverinfo", UserName, Password);
            return _serverInfo == null ? -1 : 0;
        }

        /// <summary>The server's information; null when the session is not open.</summary>
        public ServerInfo GetServerInfo()
        {
            string serial;
            return _serverInfo != null && _serverInfo.TryGetValue("serial", out serial) ? new ServerInfo { ServerSerial = serial } : null;
        }

        public void Close()
        {
            _serverInfo = null;
        }
    }

    /// <summary>The information of a recorder server.</summary>
    public class ServerInfo
    {
        /// <summary>The serial: the server's MAC address as 12 hex digits.</summary>
        public string ServerSerial { get; set; }
    }
}
