using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.ObjectLibrary.Attributes;
using UiPath.Shared.ObjectLibrary.Repositories;

namespace UiPath.Shared.ObjectLibrary
{
    /// <summary>
    /// How one kind of object is kept in the library: the content name that its data is written
    /// under, the older content names that it can still be read from, the attributes written beside
    /// the data and the images taken out of it.
    /// </summary>
    internal class SerializationInfo
    {
        private readonly string[] _compatibleContentNames;

        public SerializationInfo(string dataContentName, params string[] compatibleContentNames)
        {
            DataContentName = dataContentName;
            _compatibleContentNames = compatibleContentNames;
        }

        public string DataContentName { get; }

        public AttributeProcessing Attributes { get; set; }

        public ImageProcessing Images { get; set; }

        public string GetContentName(IObjectReference source)
        {
            return DataContentName;
        }

        /// <summary>The content names that the data can be read from, its own first.</summary>
        public IEnumerable<string> GetCompatibleContentNames()
        {
            return new[] { DataContentName }.Concat(_compatibleContentNames).Distinct();
        }

        public Task<string> GetAttribute(AggregateRepository repo, string reference, string contentName, string attribute, CancellationToken ct)
        {
            return repo.GetAttribute(reference, contentName, attribute, ct);
        }
    }
}
