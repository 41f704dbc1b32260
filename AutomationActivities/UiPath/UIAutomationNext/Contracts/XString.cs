using System;
using System.Runtime.InteropServices;
using System.Security;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Holds either plain text or a SecureString, never both; IsSecure records which constructor
    /// was used.
    /// </summary>
    public class XString
    {
        /// <summary>
        /// Creates an  instance from plain text.
        /// </summary>
        /// <param name="plainText"></param>
        public XString(string plainText)
        {
            // IsSecure stays false, so GetString returns this value directly, even when it is
            // null.
            PlainText = plainText;
        }

        /// <summary>
        /// Creates an  instance from an encrypted string.
        /// </summary>
        /// <param name="secure"></param>
        public XString(SecureString secure)
        {
            // IsSecure is set even when secure is null; GetString then throws rather than
            // returning null.
            Secure = secure;
            IsSecure = true;
        }

        /// <summary>
        /// Indicates if the text should be handled as secure or plain text.
        /// </summary>
        public bool IsSecure { get; }

        /// <summary>
        /// The plain text value from this <see cref="XString"/>'s object.
        /// </summary>
        public string PlainText { get; }

        /// <summary>
        /// The encrypted text from this <see cref="XString"/>'s object.
        /// </summary>
        public SecureString Secure { get; }

        /// <summary>
        /// Converts a <see cref="XString"/>'s object to string.
        /// </summary>
        /// <param name="cvString">The object to be converted.</param>
        /// <returns>The converted plain text.</returns>
        public static implicit operator string(XString cvString)
        {
            // Throws NullReferenceException on a null XString, and yields null for a secure
            // instance because PlainText is unset.
            return cvString.PlainText;
        }

        /// <summary>
        /// Converts a string to <see cref="XString"/>'s object.
        /// </summary>
        /// <param name="plainText">The plaintext string to be converted.</param>
        /// <returns>The new <see cref="XString"/>'s object.</returns>
        public static implicit operator XString(string plainText)
        {
            return new XString(plainText);
        }

        public static implicit operator SecureString(XString cvString)
        {
            // Yields null for a plain-text instance; nothing is ever converted to a SecureString
            // here.
            return cvString.Secure;
        }

        public static implicit operator XString(SecureString secure)
        {
            return new XString(secure);
        }

        /// <summary>
        /// Gets the plaintext from the object or converts the secure string to plaintext.
        /// </summary>
        /// <returns>The plaintext string.</returns>
        /// <exception cref="ArgumentNullException">If <see cref="IsSecure"/> is true and <see cref="Secure"/> is null.</exception>
        internal string GetString()
        {
            // Plain-text instances skip the unmanaged copy entirely.
            if (!IsSecure)
            {
                return PlainText;
            }

            if (Secure == null)
            {
                throw new ArgumentNullException(nameof(Secure));
            }

            // Kept outside the try so the finally block can free whatever was allocated.
            var unmanagedString = IntPtr.Zero;
            try
            {
                unmanagedString = Marshal.SecureStringToGlobalAllocUnicode(Secure);
                return Marshal.PtrToStringUni(unmanagedString);
            }
            finally
            {
                // Zeroes the unmanaged copy before freeing it, so the plain text only lives on in
                // the returned managed string.
                Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
            }
        }
    }
}
