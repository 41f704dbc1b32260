using System.Net;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class HttpStatusCodeExtensions
    {
        /// <summary>
        /// 429: the server limits the rate of requests.
        /// </summary>
        public static bool IsTooManyRequests(this HttpStatusCode statusCode) => (int)statusCode == 429;
    }
}
