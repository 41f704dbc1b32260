/*
 * Builds a trigger designer from XAML, then fills its scheduling-mode combo box with localized
 * TriggerActionSchedulingMode values once the controls exist.
 */
using System.Windows;
using System.Windows.Controls;
using UiPath.Platform.Triggers;
using UiPath.Shared.Activities.Design.Extensions;

namespace UiPath.Core.Activities.Design
{
    public partial class SapSessionTriggerDesigner : BaseTriggerDesigner
    {
        public SapSessionTriggerDesigner()
        {
            InitializeComponent();
            cbSchedulingMode.SetLocalizedEnumSource<TriggerActionSchedulingMode>(null);
        }
    }
}
