/*
 * Trigger designer that loads its layout first, so the combo exists, then fills scheduling modes
 * with localized enum values.
 */
using System.Windows.Controls;
using UiPath.Platform.Triggers;
using UiPath.Shared.Activities.Design.Extensions;

namespace UiPath.Core.Activities.Design
{
    public partial class SystemTriggerV2Designer : BaseTriggerDesigner
    {
        public SystemTriggerV2Designer()
        {
            InitializeComponent();
            cbSchedulingMode.SetLocalizedEnumSource<TriggerActionSchedulingMode>();
        }
    }
}
