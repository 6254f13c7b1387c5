namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>
    /// Result of a catalog information CGI. Callers name one outcome in different styles; those
    /// names share one value, and no switch lists two names of one value.
    /// </summary>
    public enum CatalogInfoCallCgiResult
    {
        /// <summary>The device answered.</summary>
        Ok = 0,
        OK = Ok,
        Success = Ok,
        /// <summary>The device could not be reached, or its answer could not be read.</summary>
        HttpConnectionError = 1,
        WrongData = HttpConnectionError,
        NG = HttpConnectionError,
        Error = HttpConnectionError,
        Nonexistent = HttpConnectionError,
        HttpPortInvalid = HttpConnectionError,
        /// <summary>The device did not answer in time.</summary>
        Timeout = 2,
        Missing = Timeout,
        /// <summary>The device asks for credentials and none were sent (HTTP 401); also a refused registration.</summary>
        AccessDeniedError = 3,
        InfoFileErr = AccessDeniedError,
        Unauthorized = AccessDeniedError,
        Unsupported = AccessDeniedError,
        SyslogRecorderBusy = AccessDeniedError,
        PreviousModelError = 4,
        LogonErrDenyUnlocking = PreviousModelError,
        PreviousModelDLError = 5,
        LogonErrDenyUnknown = PreviousModelDLError,
        UnauthorizedWithBody = PreviousModelDLError,
        SessionUnsupported = PreviousModelDLError,
        /// <summary>The device has no such CGI (HTTP 404).</summary>
        NotSupport = 6,
        LogonErrDenyOccupied = NotSupport,
        /// <summary>The user may not read this (HTTP 403).</summary>
        UnauthorizedError = 7,
        Authentification = UnauthorizedError,
        AuthFail = UnauthorizedError,
        ErrorPermission = UnauthorizedError,
        /// <summary>The device rejected the credentials that were sent (HTTP 401).</summary>
        AuthenticationErr = 8,
        LogonErrOtherAuth = AuthenticationErr,
        VersionFail = AuthenticationErr,
        ErrorLowCryptLv = AuthenticationErr,
        PasswordError = AuthenticationErr,
        Authentication = AuthenticationErr,
        TerminalErr = 9,
        TerminalError = TerminalErr,
        ServerErr = 10,
        ServerSettingError = ServerErr,
        POSTerminalMatchErr = 11,
        POSTerminalMatchError = POSTerminalMatchErr,
        NotFound = POSTerminalMatchErr,
        ErrorHdrPermission = POSTerminalMatchErr,
        POSTerminalUnregisteredErr = 12,
        POSTerminalUnregisteredError = POSTerminalUnregisteredErr,
        NotExist = POSTerminalUnregisteredErr,
        NotSupportHdr = POSTerminalUnregisteredErr,
        POSTerminalInvalidErr = 13,
        POSTerminalInvalidError = POSTerminalInvalidErr,
        NoContent = POSTerminalInvalidErr,
        ErrorIPSv = POSTerminalInvalidErr,
        /// <summary>The device is of another kind than the one asked for.</summary>
        EquipmentTypeError = 14,
        UsborMic = 15,
        RecorderSettingRealtimeLock = UsborMic,
        UpnpLockFatal = 16,
        HttpBusy = UpnpLockFatal,
        LicenseErrDenyConnectMax = 17,
        CalVaUnsupport = 18,
        CalVaLicense = 19,
    }
}
