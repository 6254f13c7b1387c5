using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.FW.CgiLib;

namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>Sends the secure information CGI of a recorder, with the UID of a logon.</summary>
    public static class GetSecureInfoCgiSender
    {
        /// <summary>The recorder's secure information; null when the recorder did not give it.</summary>
        public static GetSecureInfoData GetSecureInfo(HttpConnection connection, string recorderUid)
        {
            return (GetSecureInfoData)CgiSender.Instance.CallCgi(connection, "Recorder_SecureInfo_Cgi", CgiSender.GetRandomValue,
                new Dictionary<string, string> { { "uid", recorderUid } });
        }
    }

    /// <summary>
    /// The secure information CGI: secconnection, sechttpsport, totallicenses, settedlicenses, and
    /// httpsstatus and encstatus as comma-separated lists with one value per camera.
    /// </summary>
    public class SecureInfoCgiRetAnalyzer : KeyValueCgiRetAnalyzer
    {
        protected override object Create(CatalogInfoCallCgiResult result, IDictionary<string, string> values)
        {
            if (result != CatalogInfoCallCgiResult.Ok)
            {
                return null;
            }
            return new GetSecureInfoData(new SecureInfoData(IntValue(values, "secconnection", 0), IntValue(values, "sechttpsport", 443),
                IntValue(values, "totallicenses", 0), IntValue(values, "settedlicenses", 0),
                IntList(Value(values, "httpsstatus")), IntList(Value(values, "encstatus"))));
        }

        private static List<int> IntList(string text)
        {
            return string.IsNullOrEmpty(text) ? new List<int>() : text.Split(',').Select(v => int.Parse(v.Trim(), CultureInfo.InvariantCulture)).ToList();
        }
    }
}
