/*
 * Copies text into a read-only SecureString and back again. Encode turns null into an empty
 * read-only string, while Decode returns null for null.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Lorvolin.Bus.Asx.FW.Common
{
    /// <summary>Turns a password or a connection string into a SecureString and back.</summary>
    public static class SecureStringConverter
    {
        public static SecureString Encode(string value)
        {
            SecureString secure = new SecureString();
            if (value != null)
            {
                foreach (char c in value)
                {
                    secure.AppendChar(c);
                }
            }
            secure.MakeReadOnly();
            return secure;
        }

        public static string Decode(SecureString value)
        {
            if (value == null)
            {
                return null;
            }
            // The characters are copied to unmanaged memory, and the finally block zeroes and
            // frees that memory even if the conversion throws.
            IntPtr pointer = Marshal.SecureStringToGlobalAllocUnicode(value);
            try
            {
                // The length is passed explicitly, so the copy stops at the string's own length
                // and does not depend on a terminator.
                return Marshal.PtrToStringUni(pointer, value.Length);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }
    }
}
