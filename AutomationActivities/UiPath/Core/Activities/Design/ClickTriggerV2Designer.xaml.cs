/*
 * Code-behind for the V2 click trigger designer: it loads the XAML and then lists the
 * TriggerActionSchedulingMode values in the scheduling-mode combo box through a localized enum
 * source extension.
 */
using System.Activities.Presentation.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using UiPath.UIAutomationNext.Activities.Design.Controls;
using UiPath.Activities.Contracts;
using TriggerActionSchedulingMode = UiPath.Platform.Triggers.TriggerActionSchedulingMode;
using UiPath.Shared.Activities.Design.Extensions;
namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Interaction logic for ClickTriggerV2Designer.xaml.
    /// </summary>
    public partial class ClickTriggerV2Designer
    {
        public ClickTriggerV2Designer()
        {
            this.InitializeComponent();
            ((ItemsControl)this.cbSchedulingMode).SetLocalizedEnumSource<TriggerActionSchedulingMode>(null);
        }
    }
}
