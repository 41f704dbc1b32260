namespace UiPath.UIAutomationNext.Models.CV
{
    /// <summary>
    /// Where the computer vision server is and how to reach it, as the project settings give it.
    /// </summary>
    internal class ServerSettings
    {
        public static readonly ServerSettings None = new ServerSettings(null, null, false);

        public ServerSettings(string server, string apiKey, bool useLocalServer)
        {
            Server = server;
            ApiKey = apiKey;
            UseLocalServer = useLocalServer;
        }

        public string Server { get; }

        public string ApiKey { get; }

        public bool UseLocalServer { get; }
    }
}
