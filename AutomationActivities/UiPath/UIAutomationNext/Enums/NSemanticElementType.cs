namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// The kind of an element as the semantic activities describe a screen. Some kinds are named
    /// two ways by their users (Radiogroup, Textfield, PasswordField, DateTimeField); each second
    /// name is the same value as the first.
    /// </summary>
    public enum NSemanticElementType
    {
        Div,
        Container,
        Text,
        Img,
        Button,
        Dropdown,
        Checkbox,
        RadioButton,
        RadioGroup,
        Radiogroup = RadioGroup,
        TextBox,
        Textfield = TextBox,
        Password,
        PasswordField = Password,
        DateTime,
        DateTimeField = DateTime,
        DateTimeGroup,
        Year,
        AnchorBase
    }
}
