namespace UiPath.Core.Activities
{
    /// <summary>
    /// A container whose element is a browser tab.
    /// </summary>
    public interface IBrowserContainer : IContainerActivity
    {
    }
}
