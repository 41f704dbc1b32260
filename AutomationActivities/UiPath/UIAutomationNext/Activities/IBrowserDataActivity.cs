namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// An activity that reads or writes a browser's own data (cookies and storage) rather than a
    /// page element, so it needs no target.
    /// </summary>
    public interface IBrowserDataActivity
    {
    }
}
