using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Xml;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.Common;

namespace Lorvolin.Bus.Asx.FW.CgiLib
{
    /// <summary>
    /// Sends the CGIs that Cgi.xml in the Data folder defines: &lt;cgi key="..." path="..." analyzer="..."/&gt;.
    /// The analyzer is the full name of the ICgiRetAnalyzer class that turns the answer into the
    /// value the caller gets.
    /// </summary>
    public class CgiSender
    {
        public const string CgiFileName = "Cgi.xml";

        private static readonly object _lock = new object();
        private static readonly Random _random = new Random();
        private static CgiSender _instance;

        private readonly Dictionary<string, KeyValuePair<string, Type>> _cgis = new Dictionary<string, KeyValuePair<string, Type>>();

        private CgiSender(string filePath)
        {
            XmlDocument document = new XmlDocument();
            document.Load(filePath);
            foreach (XmlElement cgi in document.GetElementsByTagName("cgi"))
            {
                _cgis[cgi.GetAttribute("key")] = new KeyValuePair<string, Type>(
                    cgi.GetAttribute("path"), Type.GetType(cgi.GetAttribute("analyzer"), true));
            }
        }

        public static CgiSender Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new CgiSender(Path.Combine(ConstantManager.GetApplicationXmlPath(), CgiFileName));
                    }
                    return _instance;
                }
            }
        }

        /// <summary>A random value that each request carries, so that no cache answers it.</summary>
        public static string GetRandomValue()
        {
            lock (_random)
            {
                return _random.Next().ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Sends the CGI of that key over the connection and returns what its analyzer makes of
        /// the answer. ArgumentException for an unknown key.
        /// </summary>
        public object CallCgi(HttpConnection connection, string cgiKey, Func<string> randomValue)
        {
            return CallCgi(connection, cgiKey, randomValue, null);
        }

        /// <summary>As CallCgi; the arguments go into the request's query, URL-encoded.</summary>
        public object CallCgi(HttpConnection connection, string cgiKey, Func<string> randomValue, IDictionary<string, string> arguments)
        {
            KeyValuePair<string, Type> cgi;
            if (!_cgis.TryGetValue(cgiKey, out cgi))
            {
                throw new ArgumentException("No CGI named " + cgiKey, "cgiKey");
            }
            string path = cgi.Key + (cgi.Key.Contains("?") ? "&" : "?") + "rand=" + randomValue();
            if (arguments != null)
            {
                foreach (KeyValuePair<string, string> argument in arguments)
                {
                    path += "&" + Uri.EscapeDataString(argument.Key) + "=" + Uri.EscapeDataString(argument.Value ?? string.Empty);
                }
            }
            HttpStatusCode statusCode;
            bool authenticationErr;
            string answer = connection.Get(path, out statusCode, out authenticationErr);
            APLog.Print(APLog.TRACE, APLog.LogLevel.Trace, string.Format("CgiSender.CallCgi() {0} {1}:{2} -> {3}", cgiKey, connection.HostName, connection.Port, (int)statusCode));
            ICgiRetAnalyzer analyzer = (ICgiRetAnalyzer)Activator.CreateInstance(cgi.Value);
            return analyzer.Analyze(answer, statusCode, authenticationErr);
        }
    }
}
