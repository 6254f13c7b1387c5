namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>
    /// The kinds of device. The value is the EQUIPMENT_TYPE code of T_MEQUIPMENT; names that callers
    /// write in different styles for one kind share one value.
    /// </summary>
    public enum EquipmentHardwareType
    {
        Recorder = 0,
        RECORDER = Recorder,
        Camera = 1,
        CAMERA = Camera,
        Encoder = 2,
        ENCODER = Encoder,
        Decoder = 3,
        DECODER = Decoder,
        FMServer = 4,
        FMSERVER = FMServer,
        FM = FMServer,
        NetworkMic = 5,
        NETWORKMIC = NetworkMic,
        POS = 6,
    }
}
