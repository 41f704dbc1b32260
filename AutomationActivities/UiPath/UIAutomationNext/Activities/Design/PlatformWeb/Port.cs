/*
 * Wraps a JavaScript port object and carries JSON messages both ways. Outgoing text goes through
 * the script's sendMessage, and the script calls OnMessage and OnDisconnect back through JS
 * interop. A request that expects an answer gets an increasing id and a TaskCompletionSource, kept
 * in a dictionary until a message with the same id arrives. All other incoming messages are raised
 * through MessageReceived. Disposal, whether started locally or by the remote side, fails every
 * pending request. It then either tells the script to disconnect or raises Disconnected.
 */
using System.Text.Json;
using Microsoft.JSInterop;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Extensions;
using System.Diagnostics;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb;

internal class Port : ScriptHelpers.JsObject
{
    private readonly IBaseLogger _log;
    private int _currentRequestId;
    private bool _disposed = false;
    /// <summary>
    /// Pending requests by id. An entry is removed when its reply arrives or when the port is
    /// disposed.
    /// </summary>
    private readonly Dictionary<int, TaskCompletionSource<UIAMessage>> _inFlightRequests = [];

    public Port(IJSObjectReference reference, IBaseLogger log, bool dotNetReference = false) : base(reference, dotNetReference)
    {
        _log = log;
    }

    /// <summary>
    /// Raised only when the remote side closed the port; local disposal clears this handler before
    /// disconnecting.
    /// </summary>
    public EventHandler? Disconnected;
    public EventHandler<UIAMessage>? MessageReceived;

    public string Id { get; private set; }
    /// <summary>
    /// Set by OnDisconnect before disposing, and decides which branch DisposeAsync takes.
    /// </summary>
    public bool RemotePortTriggeredDisconnected { get; private set; }

    [JSInvokable]
    public void OnMessage(string message)
    {
        if (_disposed)
            return;
        
        try
        {
            _log.Verbose?.Write(message);
            var request = JsonSerializer.Deserialize<UIAMessage>(message, UIAMessage.JsonSerializerOptions);

            // A reply is matched to its pending request by RequestId, removed and completed, and
            // not also raised as MessageReceived. If that request has already timed out, SetResult
            // throws and the catch below traces it.
            if (_inFlightRequests.TryGetValue(request.RequestId, out var taskCompletionSource))
            {
                _inFlightRequests.Remove(request.RequestId);
                taskCompletionSource.SetResult(request);
                return;
            }

            MessageReceived?.Invoke(this, request);
        }
        catch (Exception ex)
        {
            // Errors from deserializing or from MessageReceived handlers are traced here rather
            // than thrown.
            ex.Trace("PortOnMessage", TraceEventType.Error);
        }
    }

    [JSInvokable]
    public async void OnDisconnect()
    {
        if (_disposed) return;
        
        _log.Verbose?.Write("PORT - OnDisconnect");

        RemotePortTriggeredDisconnected = true;
        await DisposeAsync();
    }

    public override ValueTask DisposeAsync()
    {
        _log.Verbose?.Write($"PORT - Dispose Async Disposed: {_disposed}");
        if (_disposed) return default;
        
        // avoid ghetto calls or nullrefs
        _disposed = true;

        // TrySetException faults each waiting caller with "Connection closed." and leaves requests
        // that are already cancelled untouched.
        _inFlightRequests.ForEach(pair =>
        {
            pair.Value.TrySetException(new Exception("Connection closed."));
        });
        _inFlightRequests.Clear();

        // On local disposal the handlers are detached before the script is asked to disconnect;
        // that interop call is not awaited.
        if (!RemotePortTriggeredDisconnected)
        {
            _log.Verbose?.Write("PORT - Disconnect Remote");
            MessageReceived = null;
            Disconnected = null;
            JsObjectReference.InvokeVoidAsync("disconnect");
        }
        else
        {
            Disconnected?.Invoke(this, EventArgs.Empty);
        }

        return base.DisposeAsync();
    }

    public void SendRaw(object data)
    {
        SendInternal(data);
    }

    public void Send<TPayload>(TPayload payload)
    {
        // Id -1 marks a one-way message. The message type comes from the RequestType attribute on
        // TPayload.
        var message = new UIAMessage
        {
            RequestId = -1, // No request expected
            MessageType = RequestTypeCache.GetMessageType<TPayload>(),
            Payload = payload,
        };

        SendInternal(message);
    }

    /// <summary>
    /// A reply has no message type; the other side matches it only by the request id.
    /// </summary>
    public void Reply<TPayload>(int requestId, TPayload payload)
    {
        var message = new UIAMessage
        {
            RequestId = requestId,
            Payload = payload,
        };

        SendInternal(message);
    }

    /// <summary>
    /// Answers the original request's id with an error carrying the full exception text.
    /// </summary>
    public void ReplyError(UIAMessage originalRequest, Exception exceptionReply)
    {
        var message = new UIAMessage
        {
            RequestId = originalRequest.RequestId,
            Error = new Error
            {
                Reason = exceptionReply.ToString()
            },
        };

        SendInternal(message);
    }

    /// <summary>
    /// A timeout of 0 or less waits indefinitely, and a positive timeout cancels the task once it
    /// elapses. An Error in the reply becomes an exception, and an empty payload returns default.
    /// </summary>
    public async Task<TResponse?> SendAsync<TRequest, TResponse>(TRequest request, int timeout = 0)
    {
        var message = await SendMessageInternalAsync<TRequest>(request, timeout);

        if (message.Error != null)
        {
            throw new Exception(message.Error?.Reason ?? "Unknown error has occurred.");
        }

        var json = message.Payload?.ToString();
        _log.Debug?.Write(json);

        if (string.IsNullOrEmpty(json))
        {
            return default;
        }

        // Default System.Text.Json options are used here, which match property names
        // case-sensitively, so TResponse names must match the JSON or carry attributes.
        return JsonSerializer.Deserialize<TResponse>(json);
    }

    public async Task SendAsync<TRequest>(TRequest request, int timeout = 0)
    {
        var message = await SendMessageInternalAsync<TRequest>(request, timeout);

        if (message.Error != null)
        {
            throw new Exception(message.Error.Reason ?? "Unknown error has occurred.");
        }
    }

    /// <summary>
    /// Stores the name as Id and asks the script to connect; the call is not awaited.
    /// </summary>
    public void Connect(string name)
    {
        Id = name;

        JsObjectReference.InvokeVoidAsync("connect", name);
    }

    /// <summary>
    /// After disposal, messages are dropped silently, whereas SendMessageInternalAsync throws.
    /// </summary>
    private void SendInternal(object data)
    {
        if (_disposed)
            return;
        
        var json = JsonSerializer.Serialize(data, UIAMessage.JsonSerializerOptions);
        _log.Verbose?.Write(json);
        JsObjectReference.InvokeVoidAsync("sendMessage", json);
    }

    private Task<UIAMessage> SendMessageInternalAsync<TRequest>(object requestData, int timeoutMilliseconds = 0)
    {
        if (_disposed)
            throw new ObjectDisposedException(nameof(Port));
        
        var requestId = GetNextRequestId();
        var messageType = RequestTypeCache.GetMessageType<TRequest>();
        var message = new UIAMessage
        {
            RequestId = requestId,
            MessageType = messageType,
            Payload = requestData,
        };

        var tcs = new TaskCompletionSource<UIAMessage>();

        // For example, 5000 cancels the task after five seconds unless a reply completes it first.
        if (timeoutMilliseconds > 0)
        {
            var cts = new CancellationTokenSource(timeoutMilliseconds);
            cts.Token.Register(() =>
            {
                tcs.TrySetCanceled();
            });
        }


        // Registered before sending, so the reply always finds its entry.
        _inFlightRequests.Add(message.RequestId, tcs);

        SendInternal(message);
        return tcs.Task;
    }

    /// <summary>
    /// Thread-safe increment; the first id is 1.
    /// </summary>
    private int GetNextRequestId() => Interlocked.Increment(ref _currentRequestId);
}
