using System;
using System.Runtime.InteropServices;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// The error of a UI automation operation; when it wraps a driver COM error, that error's code is kept.
    /// </summary>
    [Serializable]
    public class UiAutomationException : Exception
    {
        private const uint GenericFailure = 0x80004005;

        public UiAutomationException()
        {
        }

        public UiAutomationException(string message) : base(message)
        {
        }

        public UiAutomationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public uint? ComExceptionErrorCode => InnerException is COMException comException ? unchecked((uint)comException.ErrorCode) : null;

        public bool IsComExceptionGenericEFail => ComExceptionErrorCode == GenericFailure;
    }
}
