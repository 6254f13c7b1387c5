/*
 * Checks how GetAuthorizationCgiRetAnalyzer turns an HTTP status and an authentication-error flag
 * into a LogOnResult. For Unauthorized the flag chooses between AuthenticationError and
 * NoAuthorization, and NoContent gives AnotherCodeError.
 */
using System.Net;
using Lorvolin.Bus.Asx.Logic.Equipments.Common;
using Lorvolin.Bus.Asx.Logic.Setting;
using Xunit;

namespace Lorvolin.Bus.Asx.Logic.Setting.Tests
{
    public class GetAuthorizationCgiRetAnalyzerTests
    {
        [Theory]
        [InlineData(HttpStatusCode.OK, false, LogOnResult.Authorization)]
        [InlineData(HttpStatusCode.RequestTimeout, false, LogOnResult.Timeout)]
        [InlineData(HttpStatusCode.Unauthorized, true, LogOnResult.AuthenticationError)]
        [InlineData(HttpStatusCode.Unauthorized, false, LogOnResult.NoAuthorization)]
        [InlineData(HttpStatusCode.NoContent, false, LogOnResult.AnotherCodeError)]
        public void Analyze_maps_the_status_to_a_logon_result(HttpStatusCode status, bool authenticationErr, LogOnResult expected)
        {
            // The first argument is empty; the result comes back as object and is cast for the
            // comparison.
            object result = new GetAuthorizationCgiRetAnalyzer().Analyze("", status, authenticationErr);

            Assert.Equal(expected, (LogOnResult)result);
        }
    }
}
