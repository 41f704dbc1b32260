using UiPath.Studio.Api.Controls.Base;

namespace UiPath.Studio.Api.Controls
{
    /// <summary>
    /// Description for a checkbox control to use in an activity designer
    /// </summary>
    public class CheckBoxDescription : InputControlDescriptionBase<bool>
    {
    }
}
