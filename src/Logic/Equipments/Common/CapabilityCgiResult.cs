namespace Lorvolin.Bus.Asx.Logic.Equipments.Common
{
    /// <summary>Result of the capability CGI. Names written in different styles for one outcome share one value.</summary>
    public enum CapabilityCgiResult
    {
        /// <summary>The camera sent its capability text.</summary>
        Ok = 0,
        OK = Ok,
        /// <summary>The camera asks for other credentials (HTTP 401).</summary>
        AUTH = 1,
        /// <summary>No capability text came (no answer, or another status).</summary>
        NG = 2,
    }
}
