namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// Starts the Clipboard AI process: its folder, the consumer, the services' addresses, the access token, whether it shows its UI and the session.
/// </summary>
public class InitializeClipboardAIProcessRequest
{
    public string RootDirectory { get; set; }

    public string Consumer { get; set; }

    public string OrchestratorUrl { get; set; }

    public string SemanticProxyUrl { get; set; }

    public string AutopilotStudioUrl { get; set; }

    public string AccessToken { get; set; }

    public bool IsUiDisabled { get; set; }

    public string SessionId { get; set; }
}
