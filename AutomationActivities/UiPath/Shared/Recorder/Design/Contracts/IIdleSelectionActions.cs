/*
 * Manages idle selections keyed by integer id: add one, activate one, park the active selection as
 * idle, remove one, and query or re-render idle elements that match a filter.
 */
using System;
using System.Collections.Generic;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface IIdleSelectionActions
    {
        int AddIdleSelection(IEnumerable<IElementInfo> elements);

        bool SetActiveSelection(int id);

        int SetActiveSelectionAsIdle();

        bool RemoveIdleSelection(int id);

        IEnumerable<IIdleElementInfo> GetIdleElements(Func<IIdleElementInfo, bool> filter);

        void UpdateIdleElementsRendering(Func<IIdleElementInfo, bool> filter, ElementRendering rendering);
    }
}
