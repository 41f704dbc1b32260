using System.Threading.Tasks;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb;

/// <summary>
/// Interface for working with connections in an asynchronous manner
/// </summary>
internal interface IAsyncUiaPort : IAsyncDisposable
{
    #region Fields

    /// <summary>
    /// This event is raised when the port is disconnected
    /// </summary>
    event EventHandler Disconnected;

    /// <summary>
    /// Event triggered when a new UIA message is received.
    /// </summary>
    event EventHandler<UIAMessage> MessageReceived;

    #endregion

    #region Public methods

    /// <summary>
    /// Connects to a specified channel
    /// </summary>
    /// <param name="name">The name of the port (channel) to connect to</param>
    ValueTask Connect(string name);

    /// <summary>
    /// Sends a generic payload with the required fields set.
    /// </summary>
    /// <param name="payload">The content of the message.</param>
    ValueTask Send<TPayload>(TPayload payload);

    /// <summary>
    /// Sends a reply to a specific request identified by requestId.
    /// </summary>
    /// <param name="requestId">The ID of the request being responded to.</param>
    /// <param name="payload">The response data to send.</param>
    void Reply<TPayload>(int requestId, TPayload payload);

    /// <summary>
    /// Replies to a UIA message with an exception.
    /// </summary>
    /// <param name="originalRequest">The message object to which the exception should be replied.</param>
    /// <param name="exceptionReply">The exception object to be sent as a reply.</param>
    void ReplyError(UIAMessage originalRequest, Exception exceptionReply);

    /// <summary>
    /// Sends a request and waits for a response. Should not be awaited, as this will wait until timeout.
    /// </summary>
    /// <param name="request">The request object to be sent.</param>
    /// <param name="timeout">The timeout in milliseconds. Defaults to 0, indicating no timeout.</param>
    /// <typeparam name="TRequest">The type of the request object.</typeparam>
    /// <typeparam name="TResponse">The type of the response object expected.</typeparam>
    /// <returns>A task that represents the asynchronous operation. The task result is a Response object containing the server's response.</returns>
    Task<TResponse> SendAsync<TRequest, TResponse>(TRequest request, int timeout = 0);

    /// <summary>
    /// Sends a request and waits for a response. Should not be awaited, as this will wait until timeout.
    /// </summary>
    /// <param name="request">The request object to be sent.</param>
    /// <param name="timeout">The timeout in milliseconds. Defaults to 0, indicating no timeout.</param>
    /// <typeparam name="TRequest">The type of the request object.</typeparam>
    /// <returns>A task that represents the asynchronous operation.</returns>
    Task SendAsync<TRequest>(TRequest request, int timeout = 0);
    #endregion
}
