using System.Activities.Presentation.Model;
using System.Activities.Presentation.View;
using System.Windows.Threading;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Refreshes the properties panel of the workflow designer by selecting the item anew: the panel
/// shows what is selected and rebuilds its rows when the selection changes.
/// </summary>
internal class StudioLegacyPropertiesPanelService : IStudioLegacyPropertiesPanelService
{
    private IWorkflowDesignApi _api;

    public void Initialize(IWorkflowDesignApi api)
    {
        _api = api;
    }

    public bool RefreshPropertiesPanel(ModelItem modelItem)
    {
        var context = modelItem?.GetEditingContext();
        if (_api == null || context == null)
        {
            return false;
        }

        Dispatcher.CurrentDispatcher.BeginInvoke(() =>
        {
            context.Items.SetValue(new Selection());
            context.Items.SetValue(new Selection(modelItem));
        }, DispatcherPriority.Background);
        return true;
    }
}
