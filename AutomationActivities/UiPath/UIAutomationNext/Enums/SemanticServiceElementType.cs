namespace UiPath.UIAutomationNext.Enums
{
    public enum SemanticServiceElementType
    {
        /// <summary>
        /// Plain is 0, so an unset element type is plain.
        /// </summary>
        Plain,
        Button,
    }
}
