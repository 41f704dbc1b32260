// Stand-in for ActiproSoftware.Text.Tagging.ITagger of the third-party syntax editor: what gives the tags of a kind on ranges of text.
using System.Collections.Generic;

namespace ActiproSoftware.Text.Tagging
{
    public interface ITagger<T> where T : ITag
    {
        IEnumerable<TagSnapshotRange<T>> GetTags(NormalizedTextSnapshotRangeCollection snapshotRanges, object parameter);
    }
}
