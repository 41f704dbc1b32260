namespace UiPath.UIAutomationCore.Contracts
{
    /// <summary>
    /// A scope activity whose children act in a browser tab it opened or attached to.
    /// </summary>
    public interface IBrowserScope
    {
    }
}
