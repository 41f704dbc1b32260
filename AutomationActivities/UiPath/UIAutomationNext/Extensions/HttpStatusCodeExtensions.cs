using System.Net;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class HttpStatusCodeExtensions
    {
        /// <summary>
        /// 429: the server limits the rate of requests.
        /// </summary>
        public static bool IsTooManyRequests(this HttpStatusCode statusCode) => (int)statusCode == 429;

        /// <summary>424: a service the server depends on failed.</summary>
        public static bool IsFailedDependency(this HttpStatusCode statusCode) => (int)statusCode == 424;

        public static bool IsGatewayTimeout(this HttpStatusCode statusCode) => statusCode == HttpStatusCode.GatewayTimeout;

        /// <summary>413: the request was too large for the server.</summary>
        public static bool IsContentTooLong(this HttpStatusCode statusCode) => statusCode == HttpStatusCode.RequestEntityTooLarge;

        public static bool IsSuccess(this HttpStatusCode statusCode) => (int)statusCode is >= 200 and < 300;
    }
}
