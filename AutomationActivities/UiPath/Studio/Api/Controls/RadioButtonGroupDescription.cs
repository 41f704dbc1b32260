using UiPath.Studio.Api.Controls.Base;

namespace UiPath.Studio.Api.Controls
{
    /// <summary>
    /// Description for a radio button group control to use in an activity designer
    /// </summary>
    public class RadioButtonGroupDescription : ItemsControlDescriptionBase<string>
    {
    }
}
