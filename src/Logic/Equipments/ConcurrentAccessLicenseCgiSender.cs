using System.Collections.Generic;
using System.Globalization;
using Lorvolin.Bus.Asx.FW.CgiLib;

namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>Sends the licence check CGI of a concurrent-access licence (CAL) server.</summary>
    public static class ConcurrentAccessLicenseCgiSender
    {
        /// <summary>
        /// Asks the server for a licence of the given power (and to lock it for this client when
        /// lockLicense is set): true when it grants one, false when it refuses, null when it did
        /// not answer.
        /// </summary>
        public static bool? SendLicenseCheck(HttpConnection connection, int power, bool lockLicense)
        {
            return (bool?)CgiSender.Instance.CallCgi(connection, "CalServer_License_Cgi", CgiSender.GetRandomValue,
                new Dictionary<string, string>
                {
                    { "power", power.ToString(CultureInfo.InvariantCulture) },
                    { "lock", lockLicense ? "1" : "0" },
                });
        }
    }

    /// <summary>
    /// The licence check CGI: "license=granted" grants; a refusal (HTTP 403 or any other value)
    /// is false; no answer is null.
    /// </summary>
    public class CalLicenseCgiRetAnalyzer : KeyValueCgiRetAnalyzer
    {
        protected override object Create(CatalogInfoCallCgiResult result, IDictionary<string, string> values)
        {
            switch (result)
            {
                case CatalogInfoCallCgiResult.Ok:
                    return Value(values, "license") == "granted";
                case CatalogInfoCallCgiResult.UnauthorizedError:
                    return false;
                default:
                    return null;
            }
        }
    }
}
