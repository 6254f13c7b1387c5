// Stand-in for the devices that the library reaches over HTTP CGI (recorders, cameras, encoders, and
// the server SDK and licence server answers): an HTTP server on 127.0.0.1 that answers every CGI of
// the library's Cgi.xml from a device description file. It is not a device's software.
//
// Description file: <device kind="Recorder|Camera|Encoder|..." catalog="..." model="..." version="..."
//   version2="..." mac="..." serial="..." maxCh="..." user="..." password="..." auth="Basic|Digest"
//   failoverMode="0">
//   <capability>key=value lines</capability>            the capability CGI's answer
//   <camera .../>                                       a channel; the same attributes as <device>
//                                                       (kind Camera), plus name, ip, port and ssl; port="0"
//                                                       serves it as a device of its own on a free port
//   <mic catalog="..." model="..." .../>                a network microphone channel
//   <summer on="yyyy-MM-ddTHH:mm:ss" off="..."/>        summer time periods (10 at most)
//   <terminal no="1" cameras="1,2"/>                    alarm terminals and the cameras they trigger
//   <node ip="..."/>                                    server nodes
//   <evServer serial="..."/> <viServer version="..." serial="..."/>   server SDK answers
//   <unsupported path="/cgi-bin/..."/>                  a CGI the device does not have (404)
//   <setbin>lines</setbin>                              a recorder's settings file (see the settings session)
//   <secure connection="1" licenses="2" settedLicenses="1" cipherKey="..."/>   a recorder's secure
//                                                       information; a camera's https="0|1" and enc="0|1"
//                                                       give its HTTPS and encryption states
// </device>
// Every request needs the user and password (Basic or Digest as auth says); wrong ones get 401. The
// cipher CGI is also let in by the UID of the settings session alone.
// The port answers HTTP and HTTPS (TLS with StandInCertificate): a relay hands each connection, TLS
// taken off, to the HTTP server behind it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

namespace DeviceStandIn
{
    public sealed class DeviceServer : IDisposable
    {
        private const string Realm = "DeviceStandIn";

        private readonly XmlElement _device;
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<XmlElement, DeviceServer> _cameras = new Dictionary<XmlElement, DeviceServer>();
        private readonly TcpListener _relay;
        private readonly int _httpPort;

        private DeviceServer(XmlElement device, int port)
        {
            _device = device;
            foreach (XmlElement camera in device.SelectNodes("camera"))
            {
                if (camera.GetAttribute("port") == "0")
                {
                    _cameras[camera] = new DeviceServer(camera, 0);
                }
            }
            _httpPort = FreePort();
            _listener.Prefixes.Add("http://127.0.0.1:" + _httpPort + "/");
            _listener.Start();
            _relay = new TcpListener(IPAddress.Loopback, port);
            _relay.Start();
            Port = ((IPEndPoint)_relay.LocalEndpoint).Port;
            new Thread(Listen) { IsBackground = true }.Start();
            new Thread(AcceptRelayed) { IsBackground = true }.Start();
        }

        /// <summary>Serves the device that the file describes; port 0 takes a free port.</summary>
        public static DeviceServer Start(string descriptionFile, int port)
        {
            XmlDocument document = new XmlDocument();
            document.Load(descriptionFile);
            return new DeviceServer(document.DocumentElement, port);
        }

        public int Port { get; private set; }

        public string Kind
        {
            get { return Attribute(_device, "kind", "Camera"); }
        }

        public string Model
        {
            get { return _device.GetAttribute("model"); }
        }

        /// <summary>The servers of the cameras that are served on their own ports.</summary>
        public IEnumerable<DeviceServer> Cameras
        {
            get { return _cameras.Values; }
        }

        public void Dispose()
        {
            _relay.Stop();
            _listener.Close();
            foreach (DeviceServer camera in _cameras.Values)
            {
                camera.Dispose();
            }
        }

        /// <summary>A port of 127.0.0.1 that nothing listens on.</summary>
        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void AcceptRelayed()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _relay.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                new Thread(() => Relay(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>Hands one connection to the HTTP server; a connection that opens with a TLS handshake (0x16) is decrypted first.</summary>
        private void Relay(TcpClient client)
        {
            try
            {
                using (client)
                using (TcpClient server = new TcpClient("127.0.0.1", _httpPort))
                {
                    Stream stream = client.GetStream();
                    byte[] first = new byte[1];
                    if (client.Client.Receive(first, SocketFlags.Peek) == 1 && first[0] == 0x16)
                    {
                        SslStream ssl = new SslStream(stream);
                        ssl.AuthenticateAsServer(StandInCertificate.Certificate);
                        stream = ssl;
                    }
                    Stream inner = server.GetStream();
                    new Thread(() => Copy(stream, inner)) { IsBackground = true }.Start();
                    Copy(inner, stream);
                }
            }
            catch (Exception)
            {
                // the client or the server went away
            }
        }

        private static void Copy(Stream from, Stream to)
        {
            try
            {
                from.CopyTo(to);
            }
            catch (Exception)
            {
                // either side closed
            }
            to.Close();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return; // closed
                }
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        Answer(context);
                    }
                    catch (Exception)
                    {
                        // the client went away; the next request is answered as usual
                    }
                });
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            int status = 200;
            string text = "";
            if (!Authorized(context.Request) && !(context.Request.Url.AbsolutePath == "/cgi-bin/cipher" && KnownUid(context.Request.QueryString["uid"])))
            {
                status = 401;
                response.AddHeader("WWW-Authenticate", Attribute(_device, "auth", "Basic") == "Digest"
                    ? "Digest realm=\"" + Realm + "\", nonce=\"" + Guid.NewGuid().ToString("N") + "\", qop=\"auth\", algorithm=MD5"
                    : "Basic realm=\"" + Realm + "\"");
            }
            else
            {
                text = RecorderSessionText(context.Request, ref status) ?? AnswerText(context.Request.Url.AbsolutePath, context.Request.QueryString, ref status);
            }
            byte[] body = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = "text/plain; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        /// <summary>The answer text of a CGI path, computed from the description.</summary>
        private string AnswerText(string path, NameValueCollection query, ref int status)
        {
            StringBuilder text = new StringBuilder();
            if (_device.SelectSingleNode("unsupported[@path='" + path + "']") != null)
            {
                status = 404;
                return "";
            }
            switch (path)
            {
                case "/cgi-bin/getinfo":
                    Line(text, "kind", Kind);
                    foreach (string name in new[] { "mac", "catalog", "model", "version", "version2" })
                    {
                        Line(text, name, _device.GetAttribute(name));
                    }
                    break;
                case "/cgi-bin/capability":
                    XmlNode capability = _device.SelectSingleNode("capability");
                    if (capability == null)
                    {
                        status = 404;
                    }
                    else
                    {
                        text.Append(Lines(capability));
                    }
                    break;
                case "/cgi-bin/hdrinfo":
                    List<XmlElement> cameras = _device.SelectNodes("camera").Cast<XmlElement>().ToList();
                    if (cameras.Count == 0 && Kind == "Camera")
                    {
                        cameras.Add(_device); // a camera is its own channel
                    }
                    Channels(text, "ch", cameras);
                    break;
                case "/cgi-bin/micinfo":
                    Channels(text, "mic", _device.SelectNodes("mic").Cast<XmlElement>());
                    break;
                case "/cgi-bin/summertime":
                    int period = 0;
                    foreach (XmlElement summer in _device.SelectNodes("summer"))
                    {
                        period++;
                        Line(text, "on" + period, summer.GetAttribute("on"));
                        Line(text, "off" + period, summer.GetAttribute("off"));
                    }
                    break;
                case "/cgi-bin/terminal":
                    foreach (XmlElement terminal in _device.SelectNodes("terminal"))
                    {
                        Line(text, "terminal" + terminal.GetAttribute("no"), terminal.GetAttribute("cameras"));
                    }
                    break;
                case "/cgi-bin/nodeinfo":
                    int node = 0;
                    foreach (XmlElement element in _device.SelectNodes("node"))
                    {
                        Line(text, "node" + ++node, element.GetAttribute("ip"));
                    }
                    break;
                case "/cgi-bin/failover":
                    Line(text, "mode", Attribute(_device, "failoverMode", "0"));
                    break;
                case "/cgi-bin/checkauth":
                    break;
                case "/cgi-bin/serial":
                    Line(text, "serial", _device.GetAttribute("serial"));
                    break;
                case "/cgi-bin/license":
                    Line(text, "maxch", Attribute(_device, "maxCh", "-1"));
                    break;
                case "/cgi-bin/callicense":
                    status = 403; // a licence server stand-in always refuses
                    Line(text, "license", "refused");
                    break;
                case "/evapi/serverinfo":
                case "/viapi/serverinfo":
                    XmlElement server = (XmlElement)_device.SelectSingleNode(path.StartsWith("/evapi") ? "evServer" : "viServer");
                    if (server == null)
                    {
                        status = 404;
                        break;
                    }
                    foreach (XmlAttribute attribute in server.Attributes)
                    {
                        Line(text, attribute.Name, attribute.Value);
                    }
                    break;
                // a recorder's secure information and cipher key, for the UID of a logon
                case "/cgi-bin/secureinfo":
                case "/cgi-bin/cipher":
                    XmlElement secure = (XmlElement)_device.SelectSingleNode("secure");
                    if (secure == null || !KnownUid(query["uid"]))
                    {
                        status = secure == null ? 404 : 403;
                    }
                    else if (path == "/cgi-bin/cipher")
                    {
                        Line(text, "key", secure.GetAttribute("cipherKey"));
                    }
                    else
                    {
                        List<XmlElement> channels = _device.SelectNodes("camera").Cast<XmlElement>().ToList();
                        Line(text, "secconnection", Attribute(secure, "connection", "0"));
                        Line(text, "sechttpsport", Port.ToString(CultureInfo.InvariantCulture));
                        Line(text, "totallicenses", Attribute(secure, "licenses", "0"));
                        Line(text, "settedlicenses", Attribute(secure, "settedLicenses", "0"));
                        Line(text, "httpsstatus", string.Join(",", channels.Select(c => Attribute(c, "https", "0"))));
                        Line(text, "encstatus", string.Join(",", channels.Select(c => Attribute(c, "enc", "0"))));
                    }
                    break;
                default:
                    status = 404;
                    break;
            }
            return text.ToString();
        }

        /// <summary>True for the UID that the settings session holds.</summary>
        private bool KnownUid(string uid)
        {
            lock (_uidLock)
            {
                return uid != null && uid == _uid;
            }
        }

        private void Channels(StringBuilder text, string prefix, IEnumerable<XmlElement> channels)
        {
            int channel = 0;
            foreach (XmlElement element in channels)
            {
                string key = prefix + ++channel + ".";
                DeviceServer served;
                string port = element == _device ? Port.ToString(CultureInfo.InvariantCulture)
                    : _cameras.TryGetValue(element, out served) ? served.Port.ToString(CultureInfo.InvariantCulture)
                    : Attribute(element, "port", "80");
                Line(text, key + "catalog", Attribute(element, "catalog", "other"));
                Line(text, key + "model", element.GetAttribute("model"));
                Line(text, key + "version", element.GetAttribute("version"));
                Line(text, key + "name", element.GetAttribute("name"));
                Line(text, key + "ip", Attribute(element, "ip", "127.0.0.1"));
                Line(text, key + "port", port);
                Line(text, key + "user", element.GetAttribute("user"));
                Line(text, key + "password", element.GetAttribute("password"));
                Line(text, key + "ssl", Attribute(element, "ssl", "0"));
                Line(text, key + "auth", Attribute(element, "auth", "Basic") == "Digest" ? "1" : "0");
            }
        }

        private static void Line(StringBuilder text, string key, string value)
        {
            text.Append(key).Append('=').Append(value).Append('\n');
        }

        /// <summary>The element's text without indentation and blank lines.</summary>
        private static string Lines(XmlNode element)
        {
            return string.Join("\n", element.InnerText.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0));
        }

        private static string Attribute(XmlElement element, string name, string defaultValue)
        {
            return element.HasAttribute(name) ? element.GetAttribute(name) : defaultValue;
        }

        /// <summary>True when the request carries the device's user and password in the way its auth asks.</summary>
        private bool Authorized(HttpListenerRequest request)
        {
            string user = _device.GetAttribute("user");
            string password = _device.GetAttribute("password");
            string header = request.Headers["Authorization"] ?? "";
            if (Attribute(_device, "auth", "Basic") != "Digest")
            {
                return header == "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
            }
            if (!header.StartsWith("Digest ", StringComparison.Ordinal))
            {
                return false;
            }
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (Match match in Regex.Matches(header.Substring(7), "(\\w+)=(?:\"([^\"]*)\"|([^,\\s]*))"))
            {
                values[match.Groups[1].Value] = match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Value;
            }
            Func<string, string> value = key => values.ContainsKey(key) ? values[key] : "";
            string ha1 = Md5(user + ":" + Realm + ":" + password);
            string ha2 = Md5(request.HttpMethod + ":" + value("uri"));
            string expected = values.ContainsKey("qop")
                ? Md5(string.Join(":", ha1, value("nonce"), value("nc"), value("cnonce"), value("qop"), ha2))
                : Md5(ha1 + ":" + value("nonce") + ":" + ha2);
            return value("username") == user && value("response") == expected;
        }

        private static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }

        // The recorder's settings session (RecorderBinFileComponent). One client at a time holds the
        // recorder's UID:
        //   /cgi-bin/uid?client=NAME     200 "uid=..." (the same UID again for the client that holds it);
        //                                409 while another client holds it
        //   /cgi-bin/releaseuid?uid=UID  200, and the UID is free; 409 when UID is not the one held
        //   /cgi-bin/setbin?uid=UID      200 with the settings file: the lines of the description's
        //                                <setbin> element; 409 without the UID held; 404 without <setbin>
        private readonly object _uidLock = new object();
        private string _uidClient;
        private string _uid;

        /// <summary>The answer of a settings-session CGI; null for another path.</summary>
        private string RecorderSessionText(HttpListenerRequest request, ref int status)
        {
            string path = request.Url.AbsolutePath;
            if (path != "/cgi-bin/uid" && path != "/cgi-bin/releaseuid" && path != "/cgi-bin/setbin")
            {
                return null;
            }
            lock (_uidLock)
            {
                if (path == "/cgi-bin/uid")
                {
                    string client = request.QueryString["client"] ?? "";
                    if (_uid != null && _uidClient != client)
                    {
                        status = 409;
                        return "";
                    }
                    _uidClient = client;
                    _uid = _uid ?? Guid.NewGuid().ToString("N");
                    return "uid=" + _uid + "\n";
                }
                if (_uid == null || request.QueryString["uid"] != _uid)
                {
                    status = 409;
                    return "";
                }
                if (path == "/cgi-bin/releaseuid")
                {
                    _uid = null;
                    return "";
                }
                XmlNode setbin = _device.SelectSingleNode("setbin");
                if (setbin == null)
                {
                    status = 404;
                    return "";
                }
                return Lines(setbin) + "\n";
            }
        }
    }
}
