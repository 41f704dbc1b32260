using System;
using UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Models;

namespace UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.ViewModels.Interfaces
{
    /// <summary>
    /// The browser as its host dialog sees it: it completes with a picked location or a cancel.
    /// </summary>
    public interface IRemoteResourceBrowserViewModel : IDisposable
    {
        event EventHandler<CompletedEventArgs> Completed;

        RemoteLocation GetSelectedFile();
    }
}
