/*
 * Selection result as a sequence of per-application data, with cloning.
 */
using System.Collections.Generic;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal interface ISelectionData
    {
        IEnumerable<ISelectionApplicationData> Selection { get; }

        ISelectionData Clone();
    }
}
