using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Models;

namespace UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Services.Interfaces
{
    /// <summary>
    /// The remote drive the browser lists: handed in by the activity package that opens it.
    /// </summary>
    public interface IRemoteResourceProviderService
    {
        Task<IEnumerable<RemoteLocation>> GetDefaultRootLocations();

        /// <summary>
        /// One page of the children of parent that match filter; pageToken null asks for the first
        /// page, and the result carries the token of the next one.
        /// </summary>
        Task<RemoteLocationListPageResults> GetRemoteLocationPageItems(RemoteLocation parent, string filter, int pageSize, string pageToken, CancellationToken cancellationToken);
    }
}
