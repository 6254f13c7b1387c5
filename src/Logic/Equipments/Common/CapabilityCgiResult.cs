namespace Lorvolin.Bus.Asx.Logic.Equipments.Common
{
    /// <summary>Result of the capability CGI. Names written in different styles for one outcome share one value.</summary>
    public enum CapabilityCgiResult
    {
        /// <summary>The camera sent its capability text (the authorized read).</summary>
        Ok = 0,
        OK = Ok,
        AUTH = Ok,
        /// <summary>No capability text came (no answer, rejected credentials or another status).</summary>
        NG = 2,
    }
}
