using Lorvolin.Bus.Asx.FW.CgiLib;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.Logic.Equipments;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    public partial class EquipmentCatalogListSetting
    {
        /// <summary>
        /// Asks a device of the connection check what it is: first as a recorder, then, when it
        /// answered as another kind, as a camera (or encoder). type becomes the kind that answered; the status
        /// is that of the last probe, and a failing one is recorded on the device, as the later
        /// steps of the check record theirs.
        /// </summary>
        private DeviceStatus GetInfo(ThreadParameterCheckDeviceConnectionInformation info, ref GetInfoData getInfoData, ref EquipmentHardwareType type)
        {
            EquipmentSettingDataModel dataModel = info._dataModel;
            HttpConnection httpConnection = new HttpConnection(dataModel.IpAddress, dataModel.HttpPort, info._httpProxyHostName, info._httpProxyPort,
                dataModel.ProxyFlag, dataModel.UserName, SecureStringConverter.Encode(dataModel.Password), dataModel.SslFlag, dataModel.Authentication);
            DeviceStatus status = CheckNetworkRecorder(httpConnection, info._httpRetryCount, info._httpRetryWaitTime, dataModel, ref getInfoData);
            if (status == DeviceStatus.Success)
            {
                type = EquipmentSettingType.VendorRecoder;
                return status;
            }
            if (getInfoData != null && getInfoData.Result == CatalogInfoCallCgiResult.EquipmentTypeError)
            {
                status = CheckNetworkCamera(httpConnection, info._httpRetryCount, info._httpRetryWaitTime, dataModel, ref getInfoData);
            }
            if (status == DeviceStatus.Success)
            {
                type = getInfoData.Kind == EquipmentHardwareType.Encoder.ToString() ? EquipmentSettingType.Encoder : EquipmentSettingType.Camera;
            }
            else
            {
                dataModel.DeviceStatus = status;
            }
            return status;
        }
    }
}
