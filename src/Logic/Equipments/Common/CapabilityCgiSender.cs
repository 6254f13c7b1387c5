using System.Net;
using Lorvolin.Bus.Asx.FW.CgiLib;

namespace Lorvolin.Bus.Asx.Logic.Equipments.Common
{
    /// <summary>Sends the capability CGI, which asks a camera what it can do.</summary>
    public static class CapabilityCgiSender
    {
        /// <summary>The camera's capability; never null.</summary>
        public static CapabilityInfoItem Send(HttpConnection connection)
        {
            return (CapabilityInfoItem)CgiSender.Instance.CallCgi(connection, "Capability_Cgi", CgiSender.GetRandomValue);
        }
    }

    /// <summary>Reads the answer of the capability CGI: the capability text itself.</summary>
    public class CapabilityCgiRetAnalyzer : ICgiRetAnalyzer
    {
        public object Analyze(string cgi, HttpStatusCode statusCode, bool authenticationErr)
        {
            switch (statusCode)
            {
                case HttpStatusCode.OK:
                    return new CapabilityInfoItem(CapabilityCgiResult.Ok, cgi);
                default:
                    return new CapabilityInfoItem(CapabilityCgiResult.NG, null);
            }
        }
    }
}
