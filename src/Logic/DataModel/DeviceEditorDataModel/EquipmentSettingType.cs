using Lorvolin.Bus.Asx.Logic.Equipments;

namespace Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel
{
    /// <summary>
    /// The kind of a device in the device editor. Its names are constants of EquipmentHardwareType,
    /// so they serve as case labels wherever a kind is switched on; a value converts to and from
    /// EquipmentHardwareType. VendorRecoder is the recorder kind.
    /// </summary>
    public struct EquipmentSettingType
    {
        public const EquipmentHardwareType Recorder = EquipmentHardwareType.Recorder;
        public const EquipmentHardwareType VendorRecoder = EquipmentHardwareType.Recorder;
        public const EquipmentHardwareType Camera = EquipmentHardwareType.Camera;
        public const EquipmentHardwareType Encoder = EquipmentHardwareType.Encoder;

        private readonly EquipmentHardwareType _value;

        private EquipmentSettingType(EquipmentHardwareType value)
        {
            _value = value;
        }

        public static implicit operator EquipmentSettingType(EquipmentHardwareType value)
        {
            return new EquipmentSettingType(value);
        }

        public static implicit operator EquipmentHardwareType(EquipmentSettingType type)
        {
            return type._value;
        }
    }
}
