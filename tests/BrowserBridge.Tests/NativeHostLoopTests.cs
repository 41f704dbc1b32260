using System.Buffers.Binary;
using System.IO.Pipelines;
using System.IO.Pipes;
using System.Text;
using System.Text.Json;
using UiPath.BrowserBridge.Portable;

namespace BrowserBridge.Tests;

/// <summary>
/// _input carries what the extension sends to the host, and _output what the host writes to the
/// extension. Clients reach the host over a named pipe.
/// </summary>
public class NativeHostLoopTests
{
    private readonly Pipe _input = new();
    private readonly Pipe _output = new();
    /// <summary>
    /// A fresh pipe name for each test instance, so concurrent tests do not connect to each other's
    /// loop.
    /// </summary>
    private readonly string _pipeName = "bridge-test-" + Guid.NewGuid().ToString("N");
    private Task _loop;

    /// <summary>
    /// The timeout makes a hung host loop fail the test instead of blocking the run.
    /// </summary>
    [Fact(Timeout = 20000)]
    public async Task RelaysAClientsRequestsToTheExtensionAndRefusesASecondClient()
    {
        await using var client = await ConnectAsync();
        await WriteFrameAsync(client, """{"action":"getTabs"}""");
        var toExtension = await ReadFrameAsync(_output.Reader.AsStream());
        Assert.Equal("getTabs", toExtension.GetProperty("request").GetProperty("action").GetString());

        // The extension's reply must reach the client unchanged and carry the requestId the host
        // assigned.
        var reply = $$"""{"requestId":{{toExtension.GetProperty("requestId")}},"code":2,"tabs":["a"]}""";
        await WriteFrameAsync(_input.Writer.AsStream(), reply);
        Assert.Equal(reply, (await ReadFrameAsync(client)).GetRawText());

        // A second client connected while the first is still open is refused.
        await using var second = await ConnectAsync();
        await WriteFrameAsync(second, """{"action":"getTabs"}""");
        Assert.Equal(3, (await ReadFrameAsync(second)).GetProperty("code").GetInt32()); // Error_StudioAlreadyConnected

        // Completing the extension input ends the loop. Awaiting it raises any exception the loop
        // threw.
        await _input.Writer.CompleteAsync();
        await _loop;
    }

    [Fact(Timeout = 20000)]
    public async Task AnswersTimeoutAndKeepsALateReplyFromTheNextRequest()
    {
        await using var client = await ConnectAsync();
        // The request is still forwarded to the extension. After 100 ms the client gets a timeout
        // answer with the same requestId.
        await WriteFrameAsync(client, """{"timeout":100}""");
        var late = (await ReadFrameAsync(_output.Reader.AsStream())).GetProperty("requestId").GetInt64();
        var timedOut = await ReadFrameAsync(client);
        Assert.Equal(late, timedOut.GetProperty("requestId").GetInt64());
        Assert.Equal(0, timedOut.GetProperty("code").GetInt32()); // Error_Timeout

        await WriteFrameAsync(client, """{"timeout":5000}""");
        var next = (await ReadFrameAsync(_output.Reader.AsStream())).GetProperty("requestId").GetInt64();
        // The late reply arrives first. The host must drop it so that the client's next frame is
        // the reply for the next request.
        await WriteFrameAsync(_input.Writer.AsStream(), $$"""{"requestId":{{late}},"code":2}""");
        await WriteFrameAsync(_input.Writer.AsStream(), $$"""{"requestId":{{next}},"code":2}""");
        Assert.Equal(next, (await ReadFrameAsync(client)).GetProperty("requestId").GetInt64());

        await _input.Writer.CompleteAsync();
        await _loop;
    }

    [Fact]
    public void ExtensionLoopReadsLittleEndianLengthsAndReturnsAtATruncatedMessage()
    {
        // Each 'é' takes two UTF-8 bytes, so the body is 9 + 400 + 2 = 411 bytes for 211
        // characters. 411 needs two length bytes, 0x9B then 0x01.
        var json = $$"""{"text":"{{new string('é', 200)}}"}""";
        // The second frame is cut to its 4-byte length and one byte of body.
        var input = new MemoryStream([.. Frame(json), .. Frame("{}")[..5]]);
        var received = new List<string>();
        using var connector = new BrowserExtensionConnector(input, Stream.Null);
        connector.MessageReceived += message => received.Add(Encoding.UTF8.GetString(message));

        connector.RunExtensionLoop();

        // Only the complete first message is delivered. The truncated one ends the loop without an
        // error.
        Assert.Equal([json], received);
    }

    private async Task<NamedPipeClientStream> ConnectAsync()
    {
        // The host loop starts once, on the first connection, and later clients join it.
        if (_loop == null)
        {
            // Set before the loop starts, since the loop is given no pipe name of its own.
            Environment.SetEnvironmentVariable("BROWSER_BRIDGE_PIPE", _pipeName);
            _loop = Task.Run(() => ProgramMain.RunNativeHostLoop(_input.Reader.AsStream(), _output.Writer.AsStream()));
        }

        var client = new NamedPipeClientStream(".", _pipeName, PipeDirection.InOut, System.IO.Pipes.PipeOptions.Asynchronous);
        await client.ConnectAsync(5000);
        return client;
    }

    /// <summary>
    /// A frame is a 4-byte little-endian length followed by the UTF-8 body. For example, "{}"
    /// becomes 02 00 00 00 7B 7D.
    /// </summary>
    private static byte[] Frame(string json)
    {
        var body = Encoding.UTF8.GetBytes(json);
        var frame = new byte[4 + body.Length];
        BinaryPrimitives.WriteInt32LittleEndian(frame, body.Length);
        body.CopyTo(frame, 4);
        return frame;
    }

    private static async Task WriteFrameAsync(Stream stream, string json)
    {
        await stream.WriteAsync(Frame(json));
        await stream.FlushAsync();
    }

    /// <summary>
    /// Reads exactly the length, then exactly that many body bytes, even when the stream delivers
    /// them in pieces.
    /// </summary>
    private static async Task<JsonElement> ReadFrameAsync(Stream stream)
    {
        var length = new byte[4];
        await stream.ReadExactlyAsync(length);
        var body = new byte[BinaryPrimitives.ReadInt32LittleEndian(length)];
        await stream.ReadExactlyAsync(body);
        return JsonDocument.Parse(body).RootElement;
    }
}
