using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Net;
using Lorvolin.Bus.Asx.FW.CgiLib;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.Logic.Equipments.Common;

namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>
    /// Reads the answer of a CGI that a device gives as key=value lines: maps the HTTP status to a
    /// CatalogInfoCallCgiResult and hands the values of a good answer to Create.
    /// </summary>
    public abstract class KeyValueCgiRetAnalyzer : ICgiRetAnalyzer
    {
        public object Analyze(string cgi, HttpStatusCode statusCode, bool authenticationErr)
        {
            CatalogInfoCallCgiResult result = ToResult(statusCode, authenticationErr);
            try
            {
                return Create(result, CapabilityInfoCommon.Parse(result == CatalogInfoCallCgiResult.Ok ? cgi : null));
            }
            catch (FormatException)
            {
                // an answer that cannot be read counts as wrong data
                return Create(CatalogInfoCallCgiResult.WrongData, CapabilityInfoCommon.Parse(null));
            }
        }

        /// <summary>Makes the caller's value from the result and the values of the answer (none unless the result is Ok).</summary>
        protected abstract object Create(CatalogInfoCallCgiResult result, IDictionary<string, string> values);

        /// <summary>The result of an HTTP status: 401 is AuthenticationErr when credentials were rejected, else AccessDeniedError.</summary>
        private static CatalogInfoCallCgiResult ToResult(HttpStatusCode statusCode, bool authenticationErr)
        {
            switch (statusCode)
            {
                case HttpStatusCode.OK:
                    return CatalogInfoCallCgiResult.Ok;
                case HttpStatusCode.Unauthorized:
                    return authenticationErr ? CatalogInfoCallCgiResult.AuthenticationErr : CatalogInfoCallCgiResult.AccessDeniedError;
                case HttpStatusCode.Forbidden:
                    return CatalogInfoCallCgiResult.UnauthorizedError;
                case HttpStatusCode.NotFound:
                    return CatalogInfoCallCgiResult.NotSupport;
                case HttpStatusCode.RequestTimeout:
                    return CatalogInfoCallCgiResult.Timeout;
                default:
                    return CatalogInfoCallCgiResult.HttpConnectionError;
            }
        }

        /// <summary>The value of a key; null when the answer has none.</summary>
        protected static string Value(IDictionary<string, string> values, string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>The integer value of a key; defaultValue when the answer has none.</summary>
        protected static int IntValue(IDictionary<string, string> values, string key, int defaultValue)
        {
            string value = Value(values, key);
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The channels prefix1, prefix2... of an answer, each given by the keys .catalog, .model,
        /// .version, .name, .ip, .port, .user, .password, .ssl (0/1) and .auth (0 Basic, 1 Digest).
        /// </summary>
        protected static Collection<HdrInfoItem> ReadChannels(IDictionary<string, string> values, string prefix)
        {
            Collection<HdrInfoItem> items = new Collection<HdrInfoItem>();
            for (short channel = 1; values.ContainsKey(prefix + channel + ".model"); channel++)
            {
                string key = prefix + channel + ".";
                items.Add(new HdrInfoItem
                {
                    Channel = channel,
                    CatalogName = Value(values, key + "catalog") ?? "other",
                    DispCatalogName = Value(values, key + "model"),
                    Version = Value(values, key + "version"),
                    CameraName = Value(values, key + "name"),
                    IPAddress = Value(values, key + "ip"),
                    Port = IntValue(values, key + "port", 80),
                    UserId = Value(values, key + "user"),
                    Password = SecureStringConverter.Encode(Value(values, key + "password")),
                    Ssl = IntValue(values, key + "ssl", 0) == 1,
                    Authentication = (HttpConnection.AuthenticationType)IntValue(values, key + "auth", 0),
                });
            }
            return items;
        }
    }

    /// <summary>The GetInfo CGI: kind, mac, catalog, model, version and version2 of the device.</summary>
    public class GetInfoCgiRetAnalyzer : KeyValueCgiRetAnalyzer
    {
        protected override object Create(CatalogInfoCallCgiResult result, IDictionary<string, string> values)
        {
            if (result != CatalogInfoCallCgiResult.Ok)
            {
                return new GetInfoData(result, null);
            }
            if (Value(values, "model") == null)
            {
                return new GetInfoData(CatalogInfoCallCgiResult.WrongData, null);
            }
            GetInfoItem item = new GetInfoItem(Value(values, "mac"), Value(values, "model"), Value(values, "version"), Value(values, "version2"));
            item.CatalogName = Value(values, "catalog") ?? item.CatalogName;
            return new GetInfoData(result, item) { Kind = Value(values, "kind") };
        }
    }

    /// <summary>The serial number CGIs: the value of "serial"; null when the device gave none.</summary>
    public class SerialCgiRetAnalyzer : KeyValueCgiRetAnalyzer
    {
        protected override object Create(CatalogInfoCallCgiResult result, IDictionary<string, string> values)
        {
            return Value(values, "serial");
        }
    }

    /// <summary>The licence CGI of a recorder: the number of cameras it may connect ("maxch"); -1 when unknown.</summary>
    public class LicenseCgiRetAnalyzer : KeyValueCgiRetAnalyzer
    {
        protected override object Create(CatalogInfoCallCgiResult result, IDictionary<string, string> values)
        {
            return IntValue(values, "maxch", -1);
        }
    }
}
