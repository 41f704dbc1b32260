using System.Collections.Generic;
using System.Linq;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.Shared.Recorder.Main
{
    /// <summary>
    /// One application of a selection with its target and anchors, its idle elements, the click
    /// point and the snapshot taken when it was confirmed.
    /// </summary>
    internal class SelectionApplicationData : ISelectionApplicationData
    {
        public IDescriptorElement Application { get; set; }

        public List<IElementInfo> Elements { get; set; } = new List<IElementInfo>();

        public List<IIdleElementInfo> IdleElements { get; set; } = new List<IIdleElementInfo>();

        public IPointData Point { get; set; }

        public string SelectionSnapshotBase64 { get; set; }

        /// <summary>
        /// The lists and the point are copied; the elements themselves are shared.
        /// </summary>
        public ISelectionApplicationData Clone()
        {
            PointData point = null;
            if (Point != null)
            {
                point = new PointData();
                point.Copy(Point);
            }

            return new SelectionApplicationData
            {
                Application = Application,
                Elements = Elements.ToList(),
                IdleElements = IdleElements.ToList(),
                Point = point,
                SelectionSnapshotBase64 = SelectionSnapshotBase64,
            };
        }
    }
}
