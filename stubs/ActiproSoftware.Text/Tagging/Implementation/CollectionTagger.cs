// Stand-in for ActiproSoftware.Text.Tagging.Implementation.CollectionTagger of the third-party syntax editor: a tagger that holds its tags in a collection.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ActiproSoftware.Text.Tagging.Implementation
{
    public class CollectionTagger<T> : Collection<TagSnapshotRange<T>>, ITagger<T> where T : ITag
    {
        public CollectionTagger(string key, IEnumerable<object> orderings, ICodeDocument document, bool isForLanguage)
        {
            Key = key;
            Document = document;
        }

        public string Key { get; }

        public ICodeDocument Document { get; }

        /// <summary>The tags held that lie on any of the ranges.</summary>
        public IEnumerable<TagSnapshotRange<T>> GetTags(NormalizedTextSnapshotRangeCollection snapshotRanges, object parameter) =>
            this.Where(tag => snapshotRanges.Any(range => range.IntersectsWith(tag.SnapshotRange))).ToList();
    }
}
