using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using System.Collections.Concurrent;
using System.Text.Json;
using System.Threading;
using UiPath.UIAutomationNext.Logger;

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

/// <summary>
/// The designer's side of the messages with a selection page: sends commands and requests through
/// a port, and hands each message the page sends to the handler registered for its type.
/// </summary>
internal class CommunicationChannel : ICommunicationChannel
{
    /// <summary>
    /// The name of the channel that the selection page listens on.
    /// </summary>
    private const string ChannelName = "uia-selection";

    private readonly IPortFactory _portFactory;
    private readonly IBaseLogger _logger;
    private readonly ConcurrentDictionary<string, MessageHandler> _handlers = new();
    private IAsyncUiaPort _port;

    public CommunicationChannel(IPortFactory portFactory, IBaseLogger logger)
    {
        _portFactory = portFactory;
        _logger = logger;
    }

    /// <summary>
    /// The channel of the selection page that is open, which the web platform's services resolve.
    /// </summary>
    public static ICommunicationChannel Current { get; set; }

    public IUiNodeX TargetNode { get; private set; }

    public event EventHandler Disconnected;

    /// <summary>
    /// Carries the channel over a port of raw strings, such as the one of an embedded web view.
    /// </summary>
    public static void ConnectToPort(ICommunicationChannel channel, IUiaPort port, IBaseLogger logger)
    {
        ((CommunicationChannel)channel).Attach(new StringPort(port, logger), null);
    }

    public async Task<bool> Connect(ConnectionType connectionType, IUiNodeX node)
    {
        var port = await _portFactory.Connect(connectionType, node, ChannelName);
        if (port == null)
        {
            _logger?.Warning?.Write($"No {connectionType} port to connect to.");
            return false;
        }
        Attach(port, node);
        return true;
    }

    public void RegisterHandler(string messageType, MessageHandler handler) => _handlers[messageType] = handler;

    public void UnRegisterHandler(string messageType) => _handlers.TryRemove(messageType, out _);

    /// <summary>
    /// Sent while no port is connected, the payload is dropped.
    /// </summary>
    public void Send<TPayload>(TPayload payload) => _port?.Send(payload).AsTask().DoNotAwait();

    public Task<TResponse> SendAsync<TRequest, TResponse>(TRequest request, int timeoutInMilliseconds = 0) =>
        GetPort().SendAsync<TRequest, TResponse>(request, timeoutInMilliseconds);

    public Task SendAsync<TRequest>(TRequest request, int timeoutInMilliseconds = 0) =>
        GetPort().SendAsync(request, timeoutInMilliseconds);

    public void Reply<TResponse>(UIAMessage message, TResponse response) => _port?.Reply(message.RequestId, response);

    public async ValueTask DisposeAsync()
    {
        var port = Interlocked.Exchange(ref _port, null);
        _handlers.Clear();
        if (port != null)
        {
            await port.DisposeAsync();
        }
    }

    private void Attach(IAsyncUiaPort port, IUiNodeX node)
    {
        var previous = Interlocked.Exchange(ref _port, port);
        previous?.DisposeAsync().AsTask().DoNotAwait();
        TargetNode = node;
        port.MessageReceived += OnMessageReceived;
        port.Disconnected += (_, e) => Disconnected?.Invoke(this, e);
    }

    private IAsyncUiaPort GetPort() => _port ?? throw new InvalidOperationException("The communication channel is not connected.");

    /// <summary>
    /// A message with no handler is logged and dropped. A handler that fails answers a request
    /// with the error.
    /// </summary>
    private async void OnMessageReceived(object sender, UIAMessage message)
    {
        if (message?.MessageType == null || !_handlers.TryGetValue(message.MessageType, out var handler))
        {
            _logger?.Debug?.Write($"No handler for the message {message?.MessageType}.");
            return;
        }
        try
        {
            await handler(message, this);
        }
        catch (Exception ex)
        {
            _logger?.Error?.Write($"The handler of {message.MessageType} failed: {ex}");
            if (message.RequestId > 0)
            {
                (sender as IAsyncUiaPort)?.ReplyError(message, ex);
            }
        }
    }

    /// <summary>
    /// Messages as JSON over a port of raw strings: requests numbered from 1, matched to their
    /// replies by that number; events go with request id -1.
    /// </summary>
    private sealed class StringPort : IAsyncUiaPort
    {
        private readonly IUiaPort _port;
        private readonly IBaseLogger _logger;
        private readonly ConcurrentDictionary<int, TaskCompletionSource<UIAMessage>> _inFlightRequests = new();
        private int _currentRequestId;

        public StringPort(IUiaPort port, IBaseLogger logger)
        {
            _port = port;
            _logger = logger;
            _port.MessageReceived += OnMessage;
            _port.Disconnected += OnDisconnected;
        }

        public event EventHandler Disconnected;

        public event EventHandler<UIAMessage> MessageReceived;

        public ValueTask Connect(string name) => _port.Connect(name);

        public ValueTask Send<TPayload>(TPayload payload) =>
            SendMessage(new UIAMessage { RequestId = -1, MessageType = RequestTypeCache.GetMessageType<TPayload>(), Payload = payload });

        public void Reply<TPayload>(int requestId, TPayload payload) =>
            SendMessage(new UIAMessage { RequestId = requestId, Payload = payload }).AsTask().DoNotAwait();

        public void ReplyError(UIAMessage originalRequest, Exception exceptionReply) =>
            SendMessage(new UIAMessage { RequestId = originalRequest.RequestId, Error = new Error { Reason = exceptionReply.ToString() } }).AsTask().DoNotAwait();

        /// <summary>
        /// A reply carrying an error throws; an empty payload gives the default response.
        /// </summary>
        public async Task<TResponse> SendAsync<TRequest, TResponse>(TRequest request, int timeout = 0)
        {
            var reply = await RequestAsync(request, timeout);
            return reply.Get<TResponse>();
        }

        public Task SendAsync<TRequest>(TRequest request, int timeout = 0) => RequestAsync(request, timeout);

        public ValueTask DisposeAsync()
        {
            _port.MessageReceived -= OnMessage;
            foreach (var request in _inFlightRequests.Values)
            {
                request.TrySetException(new Exception("Connection closed."));
            }
            _inFlightRequests.Clear();
            return _port.DisposeAsync();
        }

        /// <summary>
        /// With a positive timeout, in milliseconds, the request is cancelled when no reply came
        /// in time; otherwise it waits for the reply or the port's end.
        /// </summary>
        private async Task<UIAMessage> RequestAsync<TRequest>(TRequest request, int timeout)
        {
            var requestId = Interlocked.Increment(ref _currentRequestId);
            var completion = new TaskCompletionSource<UIAMessage>(TaskCreationOptions.RunContinuationsAsynchronously);
            _inFlightRequests[requestId] = completion;
            using var cancellation = timeout > 0 ? new CancellationTokenSource(timeout) : null;
            using var registration = cancellation?.Token.Register(() =>
            {
                _inFlightRequests.TryRemove(requestId, out _);
                completion.TrySetCanceled();
            });
            await SendMessage(new UIAMessage { RequestId = requestId, MessageType = RequestTypeCache.GetMessageType<TRequest>(), Payload = request });
            var reply = await completion.Task;
            if (reply.Error != null)
            {
                throw new Exception(reply.Error.Reason ?? "Unknown error has occurred.");
            }
            return reply;
        }

        private ValueTask SendMessage(UIAMessage message) => _port.SendRaw(JsonSerializer.Serialize(message, UIAMessage.JsonSerializerOptions));

        /// <summary>
        /// A reply completes the request that waits for it; any other message is raised.
        /// </summary>
        private void OnMessage(object sender, string json)
        {
            try
            {
                var message = JsonSerializer.Deserialize<UIAMessage>(json, UIAMessage.JsonSerializerOptions);
                if (_inFlightRequests.TryRemove(message.RequestId, out var completion))
                {
                    completion.TrySetResult(message);
                    return;
                }
                MessageReceived?.Invoke(this, message);
            }
            catch (Exception ex)
            {
                _logger?.Error?.Write($"Unable to read the message {json}: {ex}");
            }
        }

        private void OnDisconnected(object sender, EventArgs e) => Disconnected?.Invoke(this, e);
    }
}
