// Stand-in for ActiproSoftware.Text.NormalizedTextSnapshotRangeCollection of the third-party syntax editor: the ranges of text that an editor asks tags for.
using System.Collections.ObjectModel;

namespace ActiproSoftware.Text
{
    public class NormalizedTextSnapshotRangeCollection : Collection<TextSnapshotRange>
    {
    }
}
