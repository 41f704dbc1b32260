using System.Activities.Presentation.Model;

using UiPath.Studio.Activities.Api;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

/// <summary>
/// A service for interacting with the Studio Legacy properties panel.
/// </summary>
internal interface IStudioLegacyPropertiesPanelService
{
    /// <summary>
    /// Initialize the service.
    /// </summary>
    /// <param name="api">The API that the service should use for interacting with Studio.</param>
    void Initialize(IWorkflowDesignApi api);

    /// <summary>
    /// Forces the Studio's properties panel for the specified <paramref name="modelItem"/>.
    /// </summary>
    /// <param name="modelItem">The model item.</param>
    /// <returns>
    /// <see langword="true"/> if the panel refresh operation has been dispatched,
    /// <see langword="false"/> otherwise.
    /// </returns>
    /// <remarks>
    /// Note that the popular selection in the properties panel will be deselected upon executing this method.
    /// </remarks>
    bool RefreshPropertiesPanel(ModelItem modelItem);
}
