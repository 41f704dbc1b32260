namespace UiPath.Core.Activities
{
    /// <summary>
    /// A container whose element is an application window.
    /// </summary>
    public interface IWindowContainer : IContainerActivity
    {
    }
}
