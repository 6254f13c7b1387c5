/*
 * Maps the HTTP status of an authorization CGI call to a LogOnResult. 200 gives Authorization and
 * 408 gives Timeout. 401 gives AuthenticationError or NoAuthorization depending on
 * authenticationErr, and any other status gives AnotherCodeError.
 */
using System.Net;

using Lorvolin.Bus.Asx.Logic.Equipments.Common;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    //ログ取得済み [2012/10/30 A-4 退避機能追加]
    public class GetAuthorizationCgiRetAnalyzer : Lorvolin.Bus.Asx.FW.CgiLib.ICgiRetAnalyzer
    {
        public object Analyze(string cgi, HttpStatusCode statusCode, bool authenticationErr)
        {
            // UnError is only an initial value; every branch below replaces it.
            LogOnResult result = LogOnResult.UnError;

            if (statusCode == System.Net.HttpStatusCode.OK)
            {
                result = LogOnResult.Authorization;
            }
            else if (statusCode == System.Net.HttpStatusCode.RequestTimeout)
            {//[Rev2.23] 機器予約(logon)のみ（機器の時刻が不正な場合）
                result = LogOnResult.Timeout;
            }
            else if (statusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                // The authenticationErr flag from the CGI layer separates an authentication error
                // from a plain 401 without that flag.
                if(authenticationErr)
                {
                    result = LogOnResult.AuthenticationError;
                }
                else
                {
                    result = LogOnResult.NoAuthorization;
                }
            }
            else
            {
                result = LogOnResult.AnotherCodeError;
            }

            return result;
        }
    }
}
