// Stand-in for ActiproSoftware.Text.Tagging.TagSnapshotRange of the third-party syntax editor: a tag and the range of text it is on.
namespace ActiproSoftware.Text.Tagging
{
    public class TagSnapshotRange<T> where T : ITag
    {
        public TagSnapshotRange(TextSnapshotRange snapshotRange, T tag)
        {
            SnapshotRange = snapshotRange;
            Tag = tag;
        }

        public TextSnapshotRange SnapshotRange { get; }

        public T Tag { get; }
    }
}
