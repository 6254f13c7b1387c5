using DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.Logic.Equipments;

namespace Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel
{
    /// <summary>A device as read from it, ready to register: its kind and its equipment model with cameras.</summary>
    public class EquipmentSettingDataInfo
    {
        public EquipmentHardwareType EquipmentType { get; set; }
        /// <summary>The device as an equipment model (a recorder's cameras in its CameraList).</summary>
        public EquipmentModel RecorderInfo { get; set; }
        /// <summary>The recorder's secure information; null when none was read.</summary>
        public SecureInfoData SecureInfoData { get; set; }
        /// <summary>The recorder's cipher key; null when none was read.</summary>
        public CipherInfoData CipherInfoData { get; set; }
        /// <summary>The EQUIPMENT_ID of the registered device, 0 when it is not registered.</summary>
        public int OnLineEquipmentId { get; set; }
    }
}
