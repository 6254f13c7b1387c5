using System;

namespace Lorvolin.Bus.Asx.FW.Exceptions
{
    /// <summary>The database holds data that the caller cannot use (for example no system settings row).</summary>
    public class IllegalDBDataException : Exception
    {
        public IllegalDBDataException(string message)
            : base(message)
        {
        }
    }
}
