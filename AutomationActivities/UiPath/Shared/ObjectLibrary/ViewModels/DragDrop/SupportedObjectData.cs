/*
 * Describes which dragged objects a drop target accepts: one object type, an optional set of
 * targets, one required content entry and one forbidden content entry. It serves both as the
 * compatibility test and as a dictionary key in DropViewModelFactory, so Equals and GetHashCode
 * compare these values. Targets are kept sorted, so the same targets given in any order compare
 * equal.
 */
using System;

namespace UiPath.Shared.ObjectLibrary.ViewModels.DragDrop
{
    using System.Linq;

    internal class SupportedObjectData
    {
        /// <summary>
        /// The hash is computed on first use and then reused, even if properties change afterwards.
        /// </summary>
        private readonly Lazy<int> _hashCode;
        private string[] _supportedObjectTargets = Array.Empty<string>();

        public SupportedObjectData()
        {
            _hashCode = new Lazy<int>(GetHashCodeInternal);
        }

        public string RequiredObjectContent { get; set; }

        public string NotAllowedObjectContent { get; set; }

        public string SupportedObjectType { get; set; }

        public string[] SupportedObjectTargets
        {
            get => _supportedObjectTargets;
            // For example, {"b","a"} is stored as {"a","b"}. Null becomes an empty array, which
            // means no target restriction.
            set => _supportedObjectTargets = value?.OrderBy(t => t).ToArray() ?? Array.Empty<string>();
        }

        /// <summary>
        /// Whether an object of the type, with those contents, can be dropped here: the type must be
        /// the supported one, the contents must hold one of the supported targets (when any are
        /// named) and the required content, and must not hold the content that is not allowed.
        /// </summary>
        public bool IsObjectCompatible(string objectType, System.Collections.Generic.IEnumerable<string> objectContent)
        {
            // The content is materialized once because the checks below may enumerate it up to
            // three times.
            var content = objectContent?.ToList() ?? new System.Collections.Generic.List<string>();
            // Example: with targets {"a","b"} and required "x", content {"b","x"} passes, while
            // {"c","x"} fails the target test.
            return objectType == SupportedObjectType &&
                   (SupportedObjectTargets.Length == 0 || content.Intersect(SupportedObjectTargets).Any()) &&
                   (string.IsNullOrEmpty(RequiredObjectContent) || content.Contains(RequiredObjectContent)) &&
                   (string.IsNullOrEmpty(NotAllowedObjectContent) || !content.Contains(NotAllowedObjectContent));
        }

        public int GetHashCodeInternal()
        {
            // Type, required, forbidden and sorted targets are joined with no separator, so
            // different splits of the same characters hash alike. Equals still tells them apart.
            return string
                .Join(
                    string.Empty,
                    new[]
                    {
                        SupportedObjectType,
                        RequiredObjectContent ?? string.Empty,
                        NotAllowedObjectContent ?? string.Empty,
                    }.Concat(SupportedObjectTargets)
                )
                .GetHashCode();
        }

        public override int GetHashCode()
        {
            return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            SupportedObjectData supportedObjectData = obj as SupportedObjectData;
                    return supportedObjectData != null &&
                           SupportedObjectType == supportedObjectData.SupportedObjectType &&
                           SupportedObjectTargets.SequenceEqual(supportedObjectData.SupportedObjectTargets) &&
                           RequiredObjectContent == supportedObjectData.RequiredObjectContent &&
                           NotAllowedObjectContent == supportedObjectData.NotAllowedObjectContent;
        }

        /// <summary>
        /// A shared instance whose only rule is a fixed type string, so only drags reporting
        /// exactly that type match it.
        /// </summary>
        public static SupportedObjectData Disabled = new SupportedObjectData()
        {
            SupportedObjectType = "notsupported"
        };
    }
}
