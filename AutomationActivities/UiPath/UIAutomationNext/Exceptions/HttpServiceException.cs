using System;
using System.Net;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// A call to a service that failed with this status; when the service asked for it, how long
    /// to wait before calling again.
    /// </summary>
    [Serializable]
    public class HttpServiceException : UiAutomationException
    {
        public HttpServiceException(string message, HttpStatusCode statusCode, Exception innerException = null)
            : base(message, innerException)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }

        public int RetryAfterMs { get; set; }
    }
}
