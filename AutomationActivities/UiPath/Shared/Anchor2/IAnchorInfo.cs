using System.Collections.Generic;
using System.Drawing;

namespace UiPath.Shared.Anchor2
{
    /// <summary>
    /// An anchor as recorded, with the regions where it may be found now.
    /// </summary>
    public interface IAnchorInfo
    {
        Rectangle DesignTimeRegion { get; }

        AnchorType Type { get; }

        IReadOnlyList<Area> Matches { get; }
    }
}
