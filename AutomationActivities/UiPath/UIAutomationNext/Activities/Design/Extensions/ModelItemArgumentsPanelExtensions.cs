using System.Activities.Presentation;
using System.Activities.Presentation.Model;
using System.Activities.Presentation.View;
using System.Windows.Input;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    internal static class ModelItemArgumentsPanelExtensions
    {
        /// <summary>
        /// Shows the workflow's arguments anew after some were added: the designer's arguments
        /// panel is toggled twice, so it is rebuilt and keeps its open or closed state.
        /// </summary>
        public static void RefreshArgumentsPanel(this ModelItem modelItem)
        {
            var view = modelItem?.GetEditingContext()?.Services.GetService<DesignerView>();
            if (view == null)
            {
                return;
            }

            var toggle = (RoutedCommand)DesignerView.ToggleArgumentDesignerCommand;
            toggle.Execute(null, view);
            toggle.Execute(null, view);
        }
    }
}
