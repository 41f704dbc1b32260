namespace UiPath.Shared.Anchor2.AutoAnchor.Contracts
{
    /// <summary>
    /// The anchor categories that recorder element types collapse into.
    /// </summary>
    internal enum AutoAnchorElementType
    {
        Visual,
        Text,
        Icon,
        Button,
        ArrowButton,
        CheckBox,
        RadioButton,
        InputField,
        TableCell
    }
}
