using UiPath.Studio.Api.Controls.Base;

namespace UiPath.Studio.Api.Controls
{
    /// <summary>
    /// Description for a stack panel control to use in an activity designer
    /// </summary>
    public class StackPanelDescription : ControlsContainerDescription
    {
    }
}
