// Stand-in for UiPath.Platform.SyncObjects.ISyncObjectsMetadataProvider of the platform: what the
// host asks of an activity's sync provider about the activity's model item.
using System;
using System.Threading.Tasks;

namespace UiPath.Platform.SyncObjects
{
    public interface ISyncObjectsMetadataProvider : IDisposable
    {
        /// <summary>
        /// Of two providers for one model item, the host uses the one of higher priority.
        /// </summary>
        Task<int> GetPriorityAsync(object modelItem);

        Task<bool> IsReadOnlyAsync(object modelItem);

        Task<bool> HasContentAsync(object modelItem);

        Task<bool> IsSynchronizedAsync(object modelItem);

        Task<bool> SyncAsync(object modelItem);
    }
}
