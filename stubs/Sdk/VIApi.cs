// Stand-in for the video server SDK ASM970.Lib.VIApi and its result codes Lib_VIAPI.DefCommon (not
// the vendor's code): the members that the library calls. It asks the device stand-in for its server
// information (GET /viapi/serverinfo).
using System;
using System.Collections.Generic;

namespace Lib_VIAPI
{
    public class DefCommon
    {
        /// <summary>Result of an SDK call.</summary>
        public enum Result
        {
            OK = 0,
            NG = 1,
        }
    }
}

namespace ASM970.Lib.VIApi
{
    /// <summary>A session with a video server.</summary>
    public class LibVIAPILight : IDisposable
    {
        private Dictionary<string, string> _serverInfo;

        public string IPAddr { get; set; }
        public ushort Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        /// <summary>Logs on to the server.</summary>
        public Lib_VIAPI.DefCommon.Result Open()
        {
            _serverInfo = SdkHttp.Get(IPAddr, Port, "/viapi/serverinfo", UserName, Password);
            return _serverInfo == null ? Lib_VIAPI.DefCommon.Result.NG : Lib_VIAPI.DefCommon.Result.OK;
        }

        /// <summary>The server's information; null when the session is not open.</summary>
        public ServerInfo GetServerInfo()
        {
            if (_serverInfo == null || !_serverInfo.ContainsKey("version") || !_serverInfo.ContainsKey("serial"))
            {
                return null;
            }
            return new ServerInfo { Version = _serverInfo["version"], ServerSerial = _serverInfo["serial"] };
        }

        public void Close()
        {
            _serverInfo = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    /// <summary>The information of a video server.</summary>
    public class ServerInfo
    {
        /// <summary>The server's version, four numbers ("6.2.18.1").</summary>
        public string Version { get; set; }

        /// <summary>The serial: the server's MAC address as 12 upper-case hex digits.</summary>
        public string ServerSerial { get; set; }
    }
}
