using System.Buffers.Binary;
using System.IO;

namespace UiPath.BrowserBridge.Portable;

/// <summary>
/// The channel to the browser extension. Each native message, both ways, is a 4-byte
/// little-endian length and then that many bytes of UTF-8 JSON.
/// </summary>
internal class BrowserExtensionConnector : IDisposable
{
    private readonly Stream _inputStream;
    private readonly Stream _outputStream;

    /// <summary>
    /// Raised on the extension loop's thread for each message that the extension sends.
    /// </summary>
    public event Action<byte[]> MessageReceived;

    public BrowserExtensionConnector(Stream inputStream, Stream outputStream)
    {
        _inputStream = inputStream;
        _outputStream = outputStream;
    }

    /// <summary>
    /// Reads the extension's messages until the input ends.
    /// </summary>
    public void RunExtensionLoop()
    {
        byte[] message;
        while ((message = ReadMessageAsync(_inputStream, CancellationToken.None).GetAwaiter().GetResult()) != null)
        {
            MessageReceived?.Invoke(message);
        }
    }

    public void SendToExtension(byte[] message)
    {
        lock (_outputStream)
        {
            WriteMessageAsync(_outputStream, message, CancellationToken.None).GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// Returns null when the stream ends, also in the middle of a message.
    /// </summary>
    internal static async Task<byte[]> ReadMessageAsync(Stream stream, CancellationToken ct)
    {
        var length = new byte[4];
        if (await stream.ReadAtLeastAsync(length, length.Length, false, ct) < length.Length)
        {
            return null;
        }

        var message = new byte[BinaryPrimitives.ReadInt32LittleEndian(length)];
        return await stream.ReadAtLeastAsync(message, message.Length, false, ct) < message.Length ? null : message;
    }

    internal static async Task WriteMessageAsync(Stream stream, byte[] message, CancellationToken ct)
    {
        var frame = new byte[4 + message.Length];
        BinaryPrimitives.WriteInt32LittleEndian(frame, message.Length);
        message.CopyTo(frame, 4);
        await stream.WriteAsync(frame, ct);
        await stream.FlushAsync(ct);
    }

    public void Dispose()
    {
        MessageReceived = null;
    }
}
