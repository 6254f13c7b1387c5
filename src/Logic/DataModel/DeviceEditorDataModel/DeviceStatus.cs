namespace Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel
{
    /// <summary>
    /// The state of a device in the device editor. Names that one part of the code sets and
    /// another part tests for the same state share one value.
    /// </summary>
    public enum DeviceStatus
    {
        Success = 0,
        OK = Success,
        Connection = Success,
        Normal = Success,
        Applicable = Success,
        Added = Success,
        Cancel = 1,
        RegCancel = Cancel,
        Unauthorized = 2,
        ErrorAuth = Unauthorized,
        AuthenticationError = 3,
        Authentication_Err = AuthenticationError,
        ErrorAuthentication = AuthenticationError,
        ConnectNgHttpPortNo = 4,
        FatalError = ConnectNgHttpPortNo,
        ErrorEquipment = ConnectNgHttpPortNo,
        AuthenticationNg = 5,
        PasswordError = AuthenticationNg,
        ConnectNo = 6,
        NetworkError = ConnectNo,
        BadVersion = 7,
        VersionError = BadVersion,
        SyslogRecorderBusy = 8,
        Unsupported = SyslogRecorderBusy,
        LockRealtimeErrorFromXml = 9,
        UsborMic = LockRealtimeErrorFromXml,
        HttpBusyFromXml = 10,
        UpnpLockFatal = HttpBusyFromXml,
        NG = 11,
        NotCamera = 12,
        Login = 13,
        TooManySession = 14,
        NotSupportRecorder = 15,
        DbError = 16,
        CategoryError = 17,
        FALSIFY = 18,
        Calling = 19,
        Unregistration = 20,
    }
}
