/*
 * Turns unsuccessful semantic service responses into exceptions with user-facing messages that
 * name the request type in bold and, for throttling and failed dependencies, give the wait time
 * and set RetryAfterMs. One overload works on a live HttpResponseMessage and ends with the
 * framework's status check; the status-code overloads serve callers that hold only a code and a
 * retry delay, and they end with a generic exception. EnsureSuccessServiceResponse wraps the
 * response overload so that framework HttpRequestExceptions also come out as an
 * HttpServiceException that carries the status code.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class HttpResponseMessageExtensions
    {
        public static void EnsureSuccessStatusCode(
            this HttpResponseMessage? response,
            DetectionType limitType)
        {
            // A null response counts as nothing to check and passes without an exception.
            if (response is null)
            {
                return;
            }

            try
            {
                var requestType = ExceptionHelper.GetRequestType(limitType).ToBold();

                if (response.StatusCode.IsTooManyRequests())
                {
                    // Only a delta Retry-After is read; a header given as a date, or a missing
                    // header, leaves 0 seconds.
                    var retryAfter = response.Headers?.RetryAfter?.Delta?.TotalSeconds ?? default;
                    throw new HttpServiceException(
                        string.Format(UiPath_UIAutomationNext.ExceptionRateLimitExceeded, requestType, ExceptionHelper.GetWaitTime(retryAfter)),
                        response.StatusCode)
                    {
                        RetryAfterMs = retryAfter.SecondsToMilliseconds()
                    };
                }

                if (response.StatusCode.IsFailedDependency())
                {
                    var retryAfter = response.Headers?.RetryAfter?.Delta?.TotalSeconds ?? default;
                    // With a delay of zero the message leaves out the wait time; with any other
                    // delay the message states it.
                    throw new HttpServiceException(
                        retryAfter == 0
                            ? string.Format(UiPath_UIAutomationNext.ExceptionFailedDependency, requestType)
                            : string.Format(UiPath_UIAutomationNext.ExceptionFailedDependencyWithRetryAfter, requestType, ExceptionHelper.GetWaitTime(retryAfter)),
                        response.StatusCode)
                    {
                        RetryAfterMs = retryAfter.SecondsToMilliseconds()
                    };
                }

                if (response.StatusCode.IsGatewayTimeout())
                {
                    throw new HttpServiceException(
                        string.Format(UiPath_UIAutomationNext.ExceptionFailedDependency, requestType),
                        response.StatusCode);
                }

                if (response.StatusCode.IsContentTooLong())
                {
                    throw new HttpServiceException(
                        UiPath_UIAutomationNext.ContentTooLong,
                        response.StatusCode);
                }
            }
            catch
            {
                // Any exception thrown above disposes the response before it is rethrown, because
                // the caller never receives the response on this path and cannot dispose it.
                response.Dispose();
                throw;
            }

            // No special case matched, so the call without arguments binds to
            // HttpResponseMessage's own instance method, which throws HttpRequestException for any
            // status outside 2xx.
            response.EnsureSuccessStatusCode();
        }

        public static void EnsureSuccessStatusCode(this HttpStatusCode? statusCode, DetectionType detectionType, double? retryAfter)
        {
            // A null status code means there is nothing to check.
            if (statusCode != null)
                statusCode.Value.EnsureSuccessStatusCode(detectionType, retryAfter);
        }

        public static void EnsureSuccessStatusCode(this HttpStatusCode statusCode, DetectionType detectionType, double? retryAfter)
        {
            if (statusCode.IsSuccess())
            {
                return;
            }
            var requestType = ExceptionHelper.GetRequestType(detectionType).ToBold();
            // A missing delay counts as zero, so a failed-dependency status gets the message
            // without a wait time.
            retryAfter ??= 0;

            if (statusCode.IsTooManyRequests())
            {
                throw new HttpServiceException(
                    string.Format(UiPath_UIAutomationNext.ExceptionRateLimitExceeded, requestType, ExceptionHelper.GetWaitTime(retryAfter.Value)),
                    statusCode)
                {
                    RetryAfterMs = retryAfter.Value.SecondsToMilliseconds()
                };
            }

            if (statusCode.IsFailedDependency())
            {
                throw new HttpServiceException(
                    retryAfter == 0
                        ? string.Format(UiPath_UIAutomationNext.ExceptionFailedDependency, requestType)
                        : string.Format(UiPath_UIAutomationNext.ExceptionFailedDependencyWithRetryAfter, requestType, ExceptionHelper.GetWaitTime(retryAfter.Value)),
                    statusCode)
                {
                    RetryAfterMs = retryAfter.Value.SecondsToMilliseconds()
                };
            }

            if (statusCode.IsGatewayTimeout())
            {
                throw new HttpServiceException(
                    string.Format(UiPath_UIAutomationNext.ExceptionFailedDependency, requestType),
                    statusCode);
            }

            // Every other failure ends here with a plain Exception whose message puts HTML bold
            // tags around the status; this overload has no content-too-long branch, so that status
            // also reaches this line.
            throw new Exception($"{detectionType.GetDisplayName()} analysis failed with <b>{statusCode}</b> status code.");
        }

        public static void EnsureSuccessServiceResponse(
            this HttpResponseMessage? response, DetectionType detectionType = DetectionType.None)
        {
            try
            {
                // A null response passes through this call without an exception, so the
                // null-forgiving access in the catch runs only when a response exists.
                response.EnsureSuccessStatusCode(detectionType);
            }
            catch (HttpRequestException e)
            {
                // The original exception becomes the inner exception; RetryAfterMs is the delta
                // Retry-After in milliseconds, or 0 when there is none.
                var result = new HttpServiceException(e.Message, response!.StatusCode, e)
                             {
                                 RetryAfterMs = response.Headers?.RetryAfter?.Delta?.TotalSeconds.SecondsToMilliseconds() ?? default
                             };
                throw result;
            }
        }
    }
}
