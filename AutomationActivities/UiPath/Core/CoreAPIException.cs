using System;

namespace UiPath.Core
{
    /// <summary>
    /// A failure of the automation driver's API (an element or selector it cannot handle), with the
    /// driver's error code as the exception's HResult.
    /// </summary>
    [Serializable]
    public class CoreAPIException : Exception
    {
        public CoreAPIException(string message, int errorCode) : base(message)
        {
            HResult = errorCode;
        }

        public CoreAPIException(string message, Exception innerException) : base(message, innerException)
        {
            if (innerException != null)
            {
                HResult = innerException.HResult;
            }
        }

        protected CoreAPIException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
