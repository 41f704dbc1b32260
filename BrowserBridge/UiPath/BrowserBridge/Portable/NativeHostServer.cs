using System.Collections.Concurrent;
using System.IO.Pipes;
using System.Text.Json;
using UiPath.Driver.Shared.Logger;
using UiPath.Portable.Shared;
using UiPath.Portable.Shared.Browser;

namespace UiPath.BrowserBridge.Portable;

/// <summary>
/// The local endpoint where a client connects: a named pipe (a Unix domain socket off Windows)
/// named by the <see cref="EnvironmentVariables.NATIVE_HOST_PIPE_NAME"/> variable. One client at a
/// time is served, in the same framing as the extension's: each of its requests goes to the
/// extension under a new request id, and the extension's reply with that id goes back to it.
/// </summary>
internal class NativeHostServer : IDisposable
{
    public const string DefaultPipeName = "BrowserBridge";
    private const int DefaultTimeoutMs = 30000;

    private readonly BrowserExtensionConnector _connector;
    private readonly string _pipeName;
    private readonly CancellationTokenSource _cts = new();
    private readonly ConcurrentDictionary<long, TaskCompletionSource<byte[]>> _pendingReplies = new();
    private NamedPipeServerStream _client;
    private long _lastRequestId;

    public NativeHostServer(BrowserExtensionConnector connector)
    {
        _connector = connector;
        _connector.MessageReceived += OnExtensionMessage;
        var pipeName = Environment.GetEnvironmentVariable(EnvironmentVariables.NATIVE_HOST_PIPE_NAME);
        _pipeName = string.IsNullOrEmpty(pipeName) ? DefaultPipeName : pipeName;
        // Not awaited: the accept loop runs for the server's life and logs its own failures.
        _ = AcceptClientsAsync(_cts.Token);
    }

    private async Task AcceptClientsAsync(CancellationToken ct)
    {
        try
        {
            while (true)
            {
                var pipe = new NamedPipeServerStream(_pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances,
                    PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                try
                {
                    await pipe.WaitForConnectionAsync(ct);
                }
                catch
                {
                    pipe.Dispose();
                    throw;
                }

                // Only the pipe that finds the slot empty is served. Later ones get one refusal
                // until the served client leaves.
                _ = Interlocked.CompareExchange(ref _client, pipe, null) == null ? ServeClientAsync(pipe, ct) : RefuseClientAsync(pipe, ct);
            }
        }
        catch (Exception e) when (!ct.IsCancellationRequested)
        {
            Log.Error($"Endpoint {_pipeName} failed: {e}");
        }
        catch (OperationCanceledException)
        {
        }
    }

    private async Task ServeClientAsync(NamedPipeServerStream pipe, CancellationToken ct)
    {
        Log.Info("Client connected");
        try
        {
            byte[] request;
            // The next request is read only after this reply is written. Any exception, bad JSON
            // included, drops the client.
            while ((request = await BrowserExtensionConnector.ReadMessageAsync(pipe, ct)) != null)
            {
                await BrowserExtensionConnector.WriteMessageAsync(pipe, await ForwardToExtensionAsync(request, ct), ct);
            }
        }
        catch (Exception e)
        {
            Log.Warning("Client dropped: " + e.Message);
        }
        finally
        {
            pipe.Dispose();
            Volatile.Write(ref _client, null);
        }
    }

    private async Task RefuseClientAsync(NamedPipeServerStream pipe, CancellationToken ct)
    {
        Log.Warning("Another client is connected; refusing this one");
        try
        {
            if (await BrowserExtensionConnector.ReadMessageAsync(pipe, ct) != null)
            {
                // A refused client gets an answer to its first request only, under id 0, and then
                // the pipe closes.
                await BrowserExtensionConnector.WriteMessageAsync(pipe, Reply(0, ExtensionResponseCode.Error_StudioAlreadyConnected), ct);
            }
        }
        catch (Exception e)
        {
            Log.Warning("Refused client dropped: " + e.Message);
        }
        finally
        {
            pipe.Dispose();
        }
    }

    private async Task<byte[]> ForwardToExtensionAsync(byte[] request, CancellationToken ct)
    {
        using var document = JsonDocument.Parse(request);
        var header = document.RootElement.Deserialize(NativeHostRequestHeader_SourceGenerationContext.Default.NativeHostRequestHeader);
        // Ids start at 1, so 0, used for refusals, never names a pending request.
        var requestId = Interlocked.Increment(ref _lastRequestId);
        // Continuations leave the extension loop's thread, so that loop never waits on a client's
        // write.
        var reply = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);
        // Registered before sending, so a reply that arrives at once still finds it.
        _pendingReplies[requestId] = reply;
        try
        {
            var message = new ResponseToExtension_Json { RequestId = requestId, Request = document.RootElement };
            _connector.SendToExtension(JsonSerializer.SerializeToUtf8Bytes(message, ResponseToExtension_SourceGenerationContext.Default.ResponseToExtension_Json));
            // A timeout of 0 or less waits 30000 ms. Cancellation throws on to the caller instead
            // of giving a reply.
            return await reply.Task.WaitAsync(TimeSpan.FromMilliseconds(header.Timeout > 0 ? header.Timeout : DefaultTimeoutMs), ct);
        }
        catch (TimeoutException)
        {
            return Reply(requestId, ExtensionResponseCode.Error_Timeout);
        }
        finally
        {
            // After a timeout the entry is gone, so a late reply is only logged.
            _pendingReplies.TryRemove(requestId, out _);
        }
    }

    private void OnExtensionMessage(byte[] message)
    {
        // Runs on the extension loop's thread. A message that fails to parse throws into
        // RunExtensionLoop.
        var header = JsonSerializer.Deserialize(message, NativeHostResponseHeader_SourceGenerationContext.Default.NativeHostResponseHeader);
        if (_pendingReplies.TryRemove(header.RequestId, out var reply))
        {
            reply.TrySetResult(message);
        }
        else
        {
            Log.Warning($"No request {header.RequestId} waits for this reply");
        }
    }

    private static byte[] Reply(long requestId, ExtensionResponseCode code)
    {
        var header = new NativeHostResponseHeader { RequestId = requestId, Code = code };
        return JsonSerializer.SerializeToUtf8Bytes(header, NativeHostResponseHeader_SourceGenerationContext.Default.NativeHostResponseHeader);
    }

    public void Dispose()
    {
        _connector.MessageReceived -= OnExtensionMessage;
        _cts.Cancel();
    }
}
