// Stand-in for ActiproSoftware.Text.TextSnapshotRange of the third-party syntax editor: a range of offsets of a document's text.
namespace ActiproSoftware.Text
{
    public struct TextSnapshotRange
    {
        public TextSnapshotRange(int startOffset, int endOffset)
        {
            StartOffset = startOffset;
            EndOffset = endOffset;
        }

        public int StartOffset { get; }

        public int EndOffset { get; }

        public bool IntersectsWith(TextSnapshotRange other) => StartOffset < other.EndOffset && other.StartOffset < EndOffset;
    }
}
