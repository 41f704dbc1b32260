using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

/// <summary>
/// An entry point to the Coded Workflows editor
/// You must call <see cref="Initialize(object)"/> first before calling any method.
/// </summary>
internal interface IStudioCodedWfService
{
    /// <summary>
    /// Returns whether the service is initialized via <see cref="Initialize(object)"/>.
    /// </summary>
    bool IsInitialized { get; }

    /// <summary>
    /// Returns whether the code editor is active or not.
    /// </summary>
    bool IsCodeEditorActive { get; }

    /// <summary>
    /// Initialize the service with the code editor API.
    /// </summary>
    /// <param name="api">The code editor API, ex: <c>codedWorkflowsEditorAPI</c></param>
    void Initialize(object api);

    /// <summary>
    /// Requires Initialize first, per the type summary; the variables are those reported at the
    /// cursor.
    /// </summary>
    Task<IEnumerable<VariableInfo>> GetVariablesAtCursorAsync();

    Task InsertCodeAsync(string code);

    /// <summary>
    /// Returns code as a string; insertion is the separate InsertCodeAsync call.
    /// </summary>
    Task<string> GetObjectDescriptorReferenceCodeAsync(string reference);
}
