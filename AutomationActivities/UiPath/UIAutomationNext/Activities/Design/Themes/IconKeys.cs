namespace UiPath.UIAutomationNext.Activities.Design.Themes
{
    /// <summary>
    /// Keys of the designers' icons in the icon dictionaries; each value is the name of its field.
    /// </summary>
    internal static class IconKeys
    {
        public const string KeyboardIcon = nameof(KeyboardIcon);

        public const string IconSmallUiPathLogo = nameof(IconSmallUiPathLogo);

        public const string IconDynamicTarget = nameof(IconDynamicTarget);
    }
}
