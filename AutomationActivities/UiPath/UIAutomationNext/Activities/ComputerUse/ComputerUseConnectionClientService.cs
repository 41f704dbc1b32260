/*
 * Sends text payloads to a fixed WebSocket endpoint and reads whole text replies back over one
 * ClientWebSocket. The socket connects lazily on the first SendAsync, so a send must come before
 * any ReceiveAsync. After a failed connect, the socket is swapped for a freshly configured one so
 * the next send can retry. CloseAsync performs a normal close and only logs failures, and Dispose
 * releases the socket once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Activities.Services;

namespace UiPath.UIAutomationNext.Activities.ComputerUse
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal class ComputerUseConnectionClientService : IComputerUseConnectionClientService
    {
        /// <summary>
        /// Not readonly because a failed connect replaces it with a new instance.
        /// </summary>
        private ClientWebSocket _clientWebSocket;
        private readonly ITaggedLogger _logger;
        /// <summary>
        /// Set only after ConnectAsync succeeds and never cleared, so later sends skip connecting.
        /// </summary>
        private bool _isConnected;

        public ComputerUseConnectionClientService(ITaggedLoggerFactory loggerFactory)
        {
            _logger = loggerFactory.Create<ComputerUseConnectionClientService>();
            _clientWebSocket = new ClientWebSocket();
            _clientWebSocket.Options.SetRequestHeader("X-PF-TOKEN", "YOUR_ACCESS_TOKEN");
            // A zero interval turns off automatic keep-alive pings; the catch block in SendAsync
            // repeats this setup so a replacement socket is configured the same way.
            _clientWebSocket.Options.KeepAliveInterval = TimeSpan.Zero;
        }

        /// <summary>
        /// False when the socket is null or in any state other than Open.
        /// </summary>
        public bool IsOpen => _clientWebSocket is { State: WebSocketState.Open };
        public bool IsDisposed { get; private set; }

        public async Task SendAsync(string payload, CancellationToken token)
        {
            if (!_isConnected)
            {
                try
                {
                    await _clientWebSocket.ConnectAsync(new Uri("wss://agent-host.example/api/ws/next_action"), token);
                }
                catch
                {
                    // A socket can only be started once, so a fresh one is prepared for the next send.
                    _clientWebSocket.Dispose();
                    _clientWebSocket = new ClientWebSocket();
                    _clientWebSocket.Options.SetRequestHeader("X-PF-TOKEN", "YOUR_ACCESS_TOKEN");
                    _clientWebSocket.Options.KeepAliveInterval = TimeSpan.Zero;
                    throw;
                }
                _isConnected = true;
            }

            // Each payload goes out as a single, complete text message, because endOfMessage is
            // true.
            await _clientWebSocket.SendAsync(new ArraySegment<byte>(payload.ToByteArray()), WebSocketMessageType.Text, true, token);
        }


        public Task<string> ReceiveAsync(CancellationToken token)
        {
            return ReceiveInternalAsync(token);
        }

        public async Task CloseAsync()
        {
            try
            {
                // Uses CancellationToken.None, so the caller cannot cancel the close; any error is
                // logged and not rethrown.
                await _clientWebSocket.CloseAsync(WebSocketCloseStatus.NormalClosure, "JobDone", CancellationToken.None);
            }
            catch (Exception exception)
            {
                _logger.Exception(exception);
            }
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            // The flag is set before disposing, so a repeated call returns at the guard and the
            // socket is disposed once.
            IsDisposed = true;
            _clientWebSocket.Dispose();
        }

        private async Task<string> ReceiveInternalAsync(CancellationToken token)
        {
            var responseLines = new List<byte>();
            // One buffer is reused for every frame; a message longer than the buffer arrives over
            // several receives, whose bytes are appended in order.
            var buffer = new byte[12000];
            while (true)
            {
                var arraySegment = new ArraySegment<byte>(buffer);
                var receiveResult = await _clientWebSocket.ReceiveAsync(arraySegment, token);
                // Only the first Count bytes belong to this frame; the rest of the buffer may
                // still hold bytes from an earlier frame.
                responseLines.AddRange(arraySegment.Take(receiveResult.Count));

                if (receiveResult.EndOfMessage)
                {
                    break;
                }
            }

            // The bytes are turned into a string only after the final frame of the message has
            // arrived.
            return responseLines.ToArray().ToUTF8String();
        }
    }
}
