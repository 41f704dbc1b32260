using System;

namespace UiPath.Semantic.Activities.Exceptions
{
    /// <summary>
    /// A request got no answer within the time given to it, in milliseconds.
    /// </summary>
    [Serializable]
    public class HttpRequestTimeoutException : SemaException
    {
        public HttpRequestTimeoutException(int timeout)
            : base($"The request got no answer within {timeout} ms.") { }
    }
}
