namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Settable implementation of IButtonInfo that holds only the button type.
/// </summary>
internal class ButtonInfo : IButtonInfo
{
    public ButtonType Type { get; set; }
}
