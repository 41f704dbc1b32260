namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

/// <summary>
/// Provides insights into policy settings.
/// </summary>
internal interface IStudioGovernanceService
{
    /// <summary>
    /// Indicates whether it's been initialized.
    /// </summary>
    bool IsInitialized { get; }

    /// <summary>
    /// Initialize the service with the code editor API.
    /// </summary>
    /// <param name="api">The code editor API, ex: <c>codedWorkflowsEditorAPI</c></param>
    void Initialize(object api);

    /// <summary>
    /// Retrieves whether the 'Allow teach activities' studio setting is enabled.
    /// </summary>
    Task<bool> IsAutopilotEnabledAsync();

    /// <summary>
    /// Retrieves whether preview activities are enabled.
    /// </summary>
    Task<bool> ArePreviewActivitiesEnabledAsync();
}
