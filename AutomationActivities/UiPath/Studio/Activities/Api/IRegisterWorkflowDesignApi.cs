namespace UiPath.Studio.Activities.Api;

/// <summary>
/// Further enriches the activity with additional functionality
/// </summary>
public interface IRegisterWorkflowDesignApi
{
    /// <summary>
    /// Called when the API for working with the Workflow designer is ready
    /// </summary>
    /// <example>
    /// Code sample:
    /// <code>
    /// void IRegisterWorkflowDesignApi.Initialize(IWorkflowDesignApi api)
    /// {
    ///     api.ActivityActions.ActivityStringEditor.Add(typeof(HttpClientActivity).Assembly.GetName().Name + "Font", TextEditor);
    /// }
    /// </code>
    /// </example>
    /// <param name="api">The Workflow design API</param>
    void Initialize(IWorkflowDesignApi api);
}
