using System;
using System.Runtime.InteropServices;
using System.Security;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class SecureStringExtensions
    {
        /// <summary>
        /// The plain text of a secure string; the unmanaged copy is cleared at once. With dispose,
        /// the secure string is disposed after it is read.
        /// </summary>
        public static string GetString(this SecureString secureString, bool dispose)
        {
            var pointer = IntPtr.Zero;
            try
            {
                pointer = Marshal.SecureStringToGlobalAllocUnicode(secureString);
                return Marshal.PtrToStringUni(pointer);
            }
            finally
            {
                if (pointer != IntPtr.Zero)
                {
                    Marshal.ZeroFreeGlobalAllocUnicode(pointer);
                }
                if (dispose)
                {
                    secureString.Dispose();
                }
            }
        }
    }
}
