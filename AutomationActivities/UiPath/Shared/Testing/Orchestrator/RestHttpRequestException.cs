/*
 * Exception that carries an HTTP status code together with the response content, which becomes the
 * exception message.
 */
using System.Net;

namespace UiPath.Shared.Testing.Orchestrator;

public class RestHttpRequestException : Exception
{
    public HttpStatusCode StatusCode { get; private set; }

    public RestHttpRequestException(HttpStatusCode statusCode, string content)
        : base(content)
    {
        StatusCode = statusCode;
    }
}
