using UiPath.Studio.Api.Controls.Base;

namespace UiPath.Studio.Api.Controls
{
    /// <summary>
    /// Description for a on/off toggle control to use in an activity designer
    /// </summary>
    public class ToggleDescription: InputControlDescriptionBase<bool>
    {       
    }
}
