namespace Lorvolin.Bus.Asx.Logic.Equipments.Common
{
    /// <summary>
    /// Result of a logon or authorization CGI. Names written in different styles by different
    /// callers for one outcome share one value.
    /// </summary>
    public enum LogOnResult
    {
        UnError = 0,
        Success = 1,
        OK = Success,
        Authorization = Success,
        Timeout = 2,
        AuthenticationError = 3,
        AuthenticationNg = AuthenticationError,
        HTTPSAuthenticationError = AuthenticationError,
        NoAuthorization = 4,
        NG_UNAUTHORIZED = NoAuthorization,
        AnotherCodeError = 5,
        LockedRecorderUid = 6,
        NoPassword = 7,
        NG_SERVERERROR = 8,
    }
}
