using System.Activities.Presentation;
using System.Collections.Generic;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Controls;

namespace UiPath.UIAutomationNext.Activities.Design.Designers
{
    /// <summary>
    /// Base of the activity designers; finds the target preview controls that its view holds.
    /// </summary>
    internal class BaseActivityDesigner : ActivityDesigner
    {
        public IEnumerable<TargetPreviewControl> GetTargetPreviewViewControls() => this.GetAllVisual<TargetPreviewControl>();
    }
}
