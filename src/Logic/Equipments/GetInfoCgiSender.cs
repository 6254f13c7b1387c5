using System;
using Lorvolin.Bus.Asx.FW.CgiLib;

namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>Sends the GetInfo CGI, which asks a device what it is.</summary>
    public static class GetInfoCgiSender
    {
        /// <summary>
        /// Asks the device what it is; never null. A device that reports another kind than the
        /// one asked for gives EquipmentTypeError; asked for a camera, an encoder (a camera server
        /// that answers as a camera does) is taken too, and Kind tells which it is.
        /// </summary>
        public static GetInfoData SendGetInfoCgi(HttpConnection connection, EquipmentHardwareType type)
        {
            GetInfoData getInfo = (GetInfoData)CgiSender.Instance.CallCgi(connection, "GetInfo_Cgi", CgiSender.GetRandomValue);
            EquipmentHardwareType reported;
            if (getInfo.Result == CatalogInfoCallCgiResult.Ok &&
                !(Enum.TryParse(getInfo.Kind, true, out reported) &&
                  (reported == type || (type == EquipmentHardwareType.Camera && reported == EquipmentHardwareType.Encoder))))
            {
                getInfo.Result = CatalogInfoCallCgiResult.EquipmentTypeError;
            }
            return getInfo;
        }

        /// <summary>
        /// Asks a concurrent-access licence (CAL) server what it is; never null, and its Item is
        /// an empty one when the server did not answer.
        /// </summary>
        public static GetInfoData GetCalServerInfo(HttpConnection connection)
        {
            GetInfoData getInfo = (GetInfoData)CgiSender.Instance.CallCgi(connection, "GetInfo_Cgi", CgiSender.GetRandomValue);
            return getInfo.Item != null ? getInfo : new GetInfoData(getInfo.Result, new GetInfoItem(null, null, null, null));
        }

        /// <summary>Asks a camera what it is, to learn its firmware version for its capability.</summary>
        public static GetInfoData SendGetInfoCgiForCapability(HttpConnection connection)
        {
            return SendGetInfoCgi(connection, EquipmentHardwareType.Camera);
        }
    }
}
