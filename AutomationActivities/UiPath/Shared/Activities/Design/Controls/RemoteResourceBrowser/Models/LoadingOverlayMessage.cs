/*
 * Holds the two overlay texts the browser view model shows: one while a page loads and one when a
 * fetch returns nothing.
 */
using UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Models.Interfaces;

namespace UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Models
{
    public class LoadingOverlayMessage : ILoadingOverlayMessage
    {
        public string Loading { get; set; }
        public string NoResultsFound { get; set; }

        public LoadingOverlayMessage(string loading, string noResultsFound)
        {
            Loading = loading;
            NoResultsFound = noResultsFound;
        }
    }
}
