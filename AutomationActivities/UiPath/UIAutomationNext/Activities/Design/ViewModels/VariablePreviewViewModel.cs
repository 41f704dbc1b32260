namespace UiPath.UIAutomationNext.Activities.Design.ViewModels;

/// <summary>
/// A variable shown as a chip in the text of an editor: the room left around its text, in pixels.
/// </summary>
internal class VariablePreviewViewModel
{
    /// <summary>
    /// Left and right of the chip's border.
    /// </summary>
    public const int WidthSpacing = 4;

    /// <summary>
    /// Between the chip's icon and its text.
    /// </summary>
    public const int TextSpacing = 2;
}
