// Stand-in (not the vendor's SDK): the HTTP request that the server SDK stand-ins send to the
// device stand-in (stubs/DeviceStandIn), with Basic credentials.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace ASM970.Lib
{
    internal static class SdkHttp
    {
        /// <summary>The key=value lines that the server answers at the path; null when it refuses or does not answer.</summary>
        public static Dictionary<string, string> Get(string host, ushort port, string path, string userName, string password)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://" + host + ":" + port + path);
            request.Proxy = null;
            request.Timeout = 10000;
            request.Headers[HttpRequestHeader.Authorization] = "Basic " +
                Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password));
            try
            {
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    Dictionary<string, string> values = new Dictionary<string, string>();
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        int equals = line.IndexOf('=');
                        if (equals > 0)
                        {
                            values[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                        }
                    }
                    return values;
                }
            }
            catch (WebException)
            {
                return null;
            }
        }
    }
}
