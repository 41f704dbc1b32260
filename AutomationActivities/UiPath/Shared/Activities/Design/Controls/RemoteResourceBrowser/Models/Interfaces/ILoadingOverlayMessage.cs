namespace UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Models.Interfaces
{
    /// <summary>
    /// The texts the browser shows over its list while it loads and when nothing is found.
    /// </summary>
    public interface ILoadingOverlayMessage
    {
        string Loading { get; set; }

        string NoResultsFound { get; set; }
    }
}
