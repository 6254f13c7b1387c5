using System.Security;

namespace Lorvolin.Bus.Asx.FW.CgiLib
{
    /// <summary>The HTTP connection to one device: its address, proxy, credentials and authentication.</summary>
    public class HttpConnection
    {
        /// <summary>How the device authenticates a request.</summary>
        public enum AuthenticationType
        {
            BASIC = 0,
            Digest = 1,
        }

        public HttpConnection(string hostName, int port, string proxyHostName, int proxyPort, bool useProxy,
            string userName, SecureString password, bool ssl, AuthenticationType authentication)
        {
            HostName = hostName;
            Port = port;
            ProxyHostName = proxyHostName;
            ProxyPort = proxyPort;
            UseProxy = useProxy;
            UserName = userName;
            Password = password;
            Ssl = ssl;
            Authentication = authentication;
        }

        public string HostName { get; private set; }
        public int Port { get; private set; }
        public string ProxyHostName { get; private set; }
        public int ProxyPort { get; private set; }
        public bool UseProxy { get; private set; }
        public string UserName { get; private set; }
        public SecureString Password { get; private set; }
        public bool Ssl { get; private set; }
        public AuthenticationType Authentication { get; private set; }
    }
}
