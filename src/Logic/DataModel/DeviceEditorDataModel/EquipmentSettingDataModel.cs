using Lorvolin.Bus.Asx.FW.CgiLib;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.Logic.Equipments;

namespace Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel
{
    /// <summary>One device of the device editor's list: how to reach it, and what was found out about it.</summary>
    public class EquipmentSettingDataModel
    {
        public string IpAddress { get; set; }
        public int HttpPort { get; set; }
        public bool ProxyFlag { get; set; }
        public string UserName { get; set; }
        /// <summary>The plain password.</summary>
        public string Password { get; set; }
        public bool SslFlag { get; set; }
        public HttpConnection.AuthenticationType Authentication { get; set; }
        public EquipmentHardwareType EquipmentType { get; set; }
        public string ModelName { get; set; }
        public string SecureModelName { get; set; }
        public string CameraName { get; set; }
        public DeviceStatus DeviceStatus { get; set; }
        /// <summary>True when the device's row shows an error.</summary>
        public bool ErrorColor { get; set; }
        public bool OffLineFlag { get; set; }
        /// <summary>True when the device is registered in asdb.db.</summary>
        public bool IsRegistered { get; set; }
        /// <summary>The EQUIPMENT_ID of the registered device, 0 when it is not registered.</summary>
        public int OnLineEquipmentId { get; set; }
        /// <summary>The registered device; null for a device that is not registered.</summary>
        public EquipmentModel RecorderInfo { get; set; }
        public string SerialNo { get; set; }
        public string MacAddress { get; set; }
        public string Version { get; set; }
        /// <summary>The number of cameras the recorder's licence allows.</summary>
        public int MaxCh { get; set; }
    }
}
