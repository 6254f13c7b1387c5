using System.Net;

namespace Lorvolin.Bus.Asx.FW.CgiLib
{
    /// <summary>
    /// Turns the HTTP answer of one CGI into the value that its caller reads.
    /// CgiSender creates the analyzer that a CGI definition names and hands it the status.
    /// </summary>
    public interface ICgiRetAnalyzer
    {
        /// <param name="cgi">the text of the answer</param>
        /// <param name="statusCode">the HTTP status of the answer</param>
        /// <param name="authenticationErr">true when the device rejected the credentials that were sent</param>
        object Analyze(string cgi, HttpStatusCode statusCode, bool authenticationErr);
    }
}
