using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using Lorvolin.Bus.Asx.FW.Common;

namespace Lorvolin.Bus.Asx.FW.CgiLib
{
    /// <summary>
    /// The HTTP connection to one device: its address, proxy, credentials and authentication. It
    /// sends the CGI requests (CgiSender) and answers a Basic or Digest challenge with the credentials.
    /// </summary>
    public class HttpConnection
    {
        /// <summary>How long a request may take, in milliseconds.</summary>
        private const int RequestTimeout = 10000;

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

        /// <summary>
        /// Sends a GET request for a CGI (path and query) to the device and returns the text of its
        /// answer, or null when no answer came. statusCode is the HTTP status of the answer,
        /// RequestTimeout when the device did not answer in time, and 0 when it could not be
        /// reached. authenticationErr is true when the device rejected the credentials that were sent.
        /// </summary>
        public string Get(string pathAndQuery, out HttpStatusCode statusCode, out bool authenticationErr)
        {
            Uri uri = new Uri((Ssl ? "https://" : "http://") + HostName + ":" + Port + pathAndQuery);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Timeout = RequestTimeout;
            request.ReadWriteTimeout = RequestTimeout;
            request.Proxy = UseProxy ? new WebProxy(ProxyHostName, ProxyPort) : null;
            bool credentialsSent = !string.IsNullOrEmpty(UserName);
            if (credentialsSent)
            {
                CredentialCache credentials = new CredentialCache();
                credentials.Add(uri, Authentication == AuthenticationType.Digest ? "Digest" : "Basic",
                    new NetworkCredential(UserName, SecureStringConverter.Decode(Password)));
                request.Credentials = credentials;
            }
            authenticationErr = false;
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    statusCode = response.StatusCode;
                    return ReadText(response);
                }
            }
            catch (WebException ex)
            {
                HttpWebResponse response = ex.Response as HttpWebResponse;
                if (response == null)
                {
                    statusCode = ex.Status == WebExceptionStatus.Timeout ? HttpStatusCode.RequestTimeout : 0;
                    return null;
                }
                using (response)
                {
                    statusCode = response.StatusCode;
                    authenticationErr = credentialsSent && statusCode == HttpStatusCode.Unauthorized;
                    return ReadText(response);
                }
            }
        }

        private static string ReadText(HttpWebResponse response)
        {
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
