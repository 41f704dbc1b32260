/*
 * Reports the applications added and updated by a selection step, and whether a forced close was
 * requested.
 */
using System.Collections.Generic;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface IAppSelectionChanges
    {
        bool IsForceCloseRequested { get; }

        IEnumerable<IDescriptorElement> Added { get; }

        IEnumerable<IDescriptorElement> Updated { get; }
    }
}
