namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// A scope activity whose children find their targets inside one element it found, rather
    /// than in an application window.
    /// </summary>
    public interface IElementScope
    {
    }
}
