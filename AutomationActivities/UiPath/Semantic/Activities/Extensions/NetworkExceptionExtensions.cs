using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class NetworkExceptionExtensions
    {
        /// <summary>
        /// True when the exception, or one that it wraps, tells that the server could not be
        /// reached at all: no name resolution, no connection, or a dropped connection.
        /// </summary>
        public static bool HasNetworkException(this Exception exception)
        {
            for (var current = exception; current is not null; current = current.InnerException)
            {
                if (current is SocketException)
                {
                    return true;
                }

                if (current is WebException webException && webException.Status is WebExceptionStatus.NameResolutionFailure
                    or WebExceptionStatus.ConnectFailure or WebExceptionStatus.ConnectionClosed or WebExceptionStatus.ProxyNameResolutionFailure)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
