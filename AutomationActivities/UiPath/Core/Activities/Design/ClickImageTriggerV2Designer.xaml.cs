/*
 * WPF workflow designer code-behind for the V2 image click trigger; after the XAML loads, it fills
 * the scheduling-mode combo box from the TriggerActionSchedulingMode enum through a localized enum
 * source extension.
 */
using System.Activities.Presentation.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using UiPath.Platform.Triggers;
using UiPath.Shared.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Controls;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Interaction logic for ClickImageTriggerV2Designer.xaml
    /// </summary>
    internal partial class ClickImageTriggerV2Designer
    {
        public ClickImageTriggerV2Designer()
        {
            this.InitializeComponent();
            ((ItemsControl)this.cbSchedulingMode).SetLocalizedEnumSource<TriggerActionSchedulingMode>(null);
        }
    }
}
