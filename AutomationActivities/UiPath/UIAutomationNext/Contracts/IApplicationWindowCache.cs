using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// The windows of the application that a card attached to in all-windows mode.
    /// </summary>
    internal interface IApplicationWindowCache
    {
        /// <summary>Takes the application of the main window as the one whose windows are kept.</summary>
        Task AttachToApplicationAsync(AppInstanceInfo appInstance, CancellationToken token);

        /// <summary>
        /// Takes an application that is already attached, such as a window handed in by an outside
        /// scope, without searching for it.
        /// </summary>
        void SetApplication(AppInstanceInfo appInstance);

        /// <summary>The windows of the application that an activity may attach to now.</summary>
        Task<IEnumerable<IAttachedWindow>> GetAttachableWindows(WindowSearchOptions options, CancellationToken token);
    }
}
