using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;

/// <summary>
/// Delegate used for handling of messages received by the <see cref="ICommunicationChannel"/>
/// </summary>
/// <param name="message"></param>
/// <param name="communicationChannel"></param>
/// <returns></returns>
internal delegate Task MessageHandler(UIAMessage message, ICommunicationChannel communicationChannel);

/// <inheritdoc cref="MessageHandler"/>
/// <typeparam name="TMessage">Type of the payload</typeparam>
internal delegate Task MessageHandler<in TMessage>(UIAMessage message, TMessage payload, ICommunicationChannel communicationChannel);

/// <summary>
/// Contains methods that are useful for communicating with UiPath clients.
/// </summary>
internal interface ICommunicationChannel : IAsyncDisposable
{
    #region Properties
        
    /// <summary>
    /// The UiNode to which this <see cref="ICommunicationChannel"/> is connected
    /// </summary>
    IUiNodeX TargetNode { get; }
    #endregion
        
    #region Message Handling
        
    /// <summary>
    /// Registers a message handler for a specific message type.
    /// </summary>
    /// <param name="messageType">The type of the message to handle.</param>
    /// <param name="handler">The callback function that will be invoked when a message of the specified type is received. The type of the message will be Payload.</param>
    void RegisterHandler(string messageType, MessageHandler handler);

    /// <summary>
    /// Unregisters message handlers for a given message type.
    /// </summary>
    /// <param name="messageType">The type of message for which handlers are being unregistered.</param>
    void UnRegisterHandler(string messageTyp);
        
    #endregion

    /// <summary>
    /// Establishes a connection to a specified application within a UI automation context.
    /// </summary>
    /// <param name="connectionType">The connection type</param>
    /// <param name="node">The UiNode where to receive communication from</param>
    /// <returns>True if connection was established.</returns>
    Task<bool> Connect(ConnectionType connectionType, IUiNodeX node);

    /// <summary>
    /// Sends a generic payload with the required fields set.
    /// </summary>
    /// <param name="payload">The payload that will be sent within the Payload Field of the <see cref="UIAMessage"/></param>
    void Send<TPayload>(TPayload payload);

    /// <summary>
    /// Sends a request and waits for a response. Should not be awaited, as this will wait until timeout.
    /// </summary>
    /// <param name="request">The request object to be sent.</param>
    /// <param name="timeoutInMilliseconds">The timeout in milliseconds. Defaults to 0, indicating no timeout.</param>
    /// <typeparam name="TRequest">The type of the request object.</typeparam>
    /// <typeparam name="TResponse">The type of the response object expected.</typeparam>
    /// <returns>A task that represents the asynchronous operation. The task result is a Response object containing the server's response.</returns>
    Task<TResponse> SendAsync<TRequest, TResponse>(TRequest request, int timeoutInMilliseconds = 0);
        
    /// <summary>
    /// Sends a request and waits for a response. Should not be awaited, as this will wait until timeout.
    /// </summary>
    /// <param name="request">The request object to be sent.</param>
    /// <param name="timeoutInMilliseconds">The timeout in milliseconds. Defaults to 0, indicating no timeout.</param>
    /// <typeparam name="TRequest">The type of the request object.</typeparam>
    Task SendAsync<TRequest>(TRequest request, int timeoutInMilliseconds = 0);

    /// <summary>
    /// Replies to a UIA message with a response.
    /// </summary>
    /// <param name="message">The message being replied to.</param>
    /// <param name="response">The response to be sent as a reply.</param>
    /// <typeparam name="TResponse">The type of the response object.</typeparam>
    void Reply<TResponse>(UIAMessage message, TResponse response);

    /// <summary>
    /// This event is triggered when the object is disconnected
    /// </summary>
    event EventHandler Disconnected;
}
