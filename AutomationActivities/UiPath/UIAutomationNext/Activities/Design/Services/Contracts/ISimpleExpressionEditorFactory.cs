using System.Activities.Presentation.Model;
using System.Activities.Presentation.View;

using UiPath.Shared.Activities.Services;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.Studio.Activities.Api;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

/// <summary>
/// Provides simple factory methods for creating shared expression-editor services.
/// </summary>
internal interface ISimpleExpressionEditorFactory
{
    /// <summary>
    /// Whether it's supported to use the Shared's expression-editor
    /// </summary>
    bool IsSupported { get; }

    /// <summary>
    /// A setup hook taking the workflow design API, matching the Initialize shape of the dialog and
    /// properties panel services.
    /// </summary>
    void Initialize(IWorkflowDesignApi workflowDesignApi);

    /// <summary>
    /// Create the Shared's expression-editor.
    /// </summary>
    /// <param name="modelItem">The model item (activity in model-tree)</param>
    /// <returns>An instance of <see cref="IExpressionEditorService"/> to use as an expression-editor.</returns>
    IExpressionEditorService Create(ModelItem modelItem);
}
