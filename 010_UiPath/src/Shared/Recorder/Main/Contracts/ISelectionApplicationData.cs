using System.Collections.Generic;
using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal interface ISelectionApplicationData
    {
        IDescriptorElement Application { get; }

        IEnumerable<IElementInfo> Elements { get; }

        IEnumerable<IIdleElementInfo> IdleElements { get; }

        IPointData Point { get; }

        /// <summary>
        /// The snapshot is carried as Base64 text rather than raw bytes.
        /// </summary>
        string SelectionSnapshotBase64 { get; }

        ISelectionApplicationData Clone();
    }
}
