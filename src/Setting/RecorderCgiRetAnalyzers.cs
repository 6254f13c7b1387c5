using System.Collections.Generic;
using System.Net;
using Lorvolin.Bus.Asx.FW.CgiLib;
using Lorvolin.Bus.Asx.Logic.Equipments.Common;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// The recorder's logon CGI, which reserves the recorder for one client: a KeyValuePair of the
    /// LogOnResult and the UID. 200 with "uid=..." is Success; 409 (the recorder is held by another
    /// client) is LockedRecorderUid; a 200 without a UID is AnotherCodeError; other statuses as
    /// GetAuthorizationCgiRetAnalyzer maps them (401 AuthenticationNg...). The UID is null unless Success.
    /// </summary>
    public class GetRecorderUidCgiRetAnalyzer : ICgiRetAnalyzer
    {
        public object Analyze(string cgi, HttpStatusCode statusCode, bool authenticationErr)
        {
            LogOnResult result = statusCode == HttpStatusCode.Conflict ? LogOnResult.LockedRecorderUid
                : (LogOnResult)new GetAuthorizationCgiRetAnalyzer().Analyze(cgi, statusCode, authenticationErr);
            string uid = null;
            if (result == LogOnResult.Success && !CapabilityInfoCommon.Parse(cgi).TryGetValue("uid", out uid))
            {
                result = LogOnResult.AnotherCodeError;
            }
            return new KeyValuePair<LogOnResult, string>(result, uid);
        }
    }

    /// <summary>The recorder's settings-file download: the file's text; null unless the status is 200.</summary>
    public class RecorderSetBinCgiRetAnalyzer : ICgiRetAnalyzer
    {
        public object Analyze(string cgi, HttpStatusCode statusCode, bool authenticationErr)
        {
            return statusCode == HttpStatusCode.OK ? cgi : null;
        }
    }
}
