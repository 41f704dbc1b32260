using System.Collections.Generic;
using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    /// <summary>
    /// The application, its elements and idle elements are declared with the rest of this
    /// interface beside ISelectionData.
    /// </summary>
    internal partial interface ISelectionApplicationData
    {
        IPointData Point { get; }

        /// <summary>
        /// The snapshot is carried as Base64 text rather than raw bytes.
        /// </summary>
        string SelectionSnapshotBase64 { get; }

        ISelectionApplicationData Clone();
    }
}
