/*
 * Collects element additions, removals, updates, custom elements, custom data and a force-close
 * flag from a selection step; Update and Merge fold in further changes.
 */
using System.Collections.Generic;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface ISelectionChanges
    {
        bool IsForceCloseRequested { get; }

        IReadOnlyCollection<IElementInfo> Added { get; }

        IReadOnlyCollection<IElementInfo> Removed { get; }

        IReadOnlyCollection<IElementInfo> Updated { get; }

        IReadOnlyCollection<ICustomElementInfo> CustomElements { get; }

        ISelectionCustomData CustomData { get; }

        void Update(IElementInfo element);

        void Merge(ISelectionChanges other);
    }
}
