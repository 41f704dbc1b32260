/*
 * Runs the native messaging host: standard input and output go to a connector, a server is built
 * on that connector, and the connector's extension loop runs until it returns.
 */
using System.IO;
using System.Text.Json.Serialization;
using UiPath.BrowserBridge.Portable.Services;
using UiPath.Driver.Shared.Logger;
using UiPath.Portable.Shared.Browser;

namespace UiPath.BrowserBridge.Portable;

class ProgramMain
{
    static void Main(string[] args)
    {
        using var inputStream = Console.OpenStandardInput();
        using var outputStream = Console.OpenStandardOutput();
        RunNativeHostLoop(inputStream, outputStream);
    }

    public static void RunNativeHostLoop(Stream nativeHostInputStream, Stream nativeHostOutputStream)
    {
        Log.Info("Started");

        using var browserExtensionConnector = new BrowserExtensionConnector(nativeHostInputStream, nativeHostOutputStream);

        // Using declarations dispose in reverse order, so on exit the server is disposed before
        // the connector it was given.
        using var nativeHostServer = new NativeHostServer(browserExtensionConnector);

        browserExtensionConnector.RunExtensionLoop();

        Log.Info("Finished");
    }
}
