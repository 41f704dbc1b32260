namespace UiPath.Core
{
    /// <summary>
    /// The automation technology a selector is built with.
    /// </summary>
    public enum SelectorStrategy
    {
        Native,
        Win32,
        BlackBox,
    }
}
