using System.Activities;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Attributes;
using UiPath.Shared.ObjectLibrary.Design;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// An element of the object repository as the modern activities keep it: the target, the
    /// variables its selectors use, the activity type it was indicated for and the designer's own
    /// data; an extraction also keeps its next page link and settings here. Older entries hold a
    /// bare TargetAnchorable, which stays readable.
    /// </summary>
    [ObjectRepositoryMetadata(typeof(MetadataProvider))]
    public class ObjectRepositoryTargetData : ObjectRepositoryData, IObjectRepositoryTargetData
    {
        private const string TargetPath = "//" + nameof(ObjectRepositoryTargetData) + "." + nameof(TargetAnchorable) + "/" + nameof(TargetAnchorable) + "/";

        /// <summary>
        /// The target's selector, which the library's search looks for, its window's selector, and
        /// its image, kept apart.
        /// </summary>
        internal static SerializationInfo SerializationInfo { get; } =
            new(nameof(ObjectRepositoryTargetData), nameof(TargetAnchorable))
            {
                Attributes = new AttributeProcessing()
                    .Add("Selector", TargetPath + nameof(Target.FullSelectorArgument), isSearchable: true)
                    .Add("ScopeSelector", TargetPath + nameof(TargetAnchorable.ScopeSelectorArgument)),
                Images = new ImageProcessing().Add(TargetPath + nameof(Target.ImageBase64)),
            };

        /// <summary>The content names an activity target can be made from, this one first.</summary>
        public static IReadOnlyList<string> CompatibleContentNames { get; } =
            SerializationInfo.GetCompatibleContentNames().ToList();

        public TargetAnchorable TargetAnchorable { get; set; }

        /// <summary>The activity the target was indicated for; None when no activity stamped it.</summary>
        public SelectionActivityType ActivityType { get; set; }

        public ObjectRepositoryDesignData DesignData { get; set; }

        public TargetAnchorable NextLinkTarget { get; set; }

        public InArgument<string> ExtractSettings { get; set; }

        /// <summary>
        /// Wraps a target for the repository under the target's own reference; null for no target.
        /// </summary>
        internal static ObjectRepositoryTargetData FromTarget(IObjectReference target)
        {
            if (target == null)
            {
                return null;
            }

            return new ObjectRepositoryTargetData
            {
                TargetAnchorable = target as TargetAnchorable,
                Reference = target.Reference,
                ContentHash = target.ContentHash
            };
        }

        public void SetActivityType(SelectionActivityType activityType) => ActivityType = activityType;

        /// <summary>
        /// Only the modern designers stamp the activity type when they save, so an entry without
        /// one was saved by a classic activity.
        /// </summary>
        public bool IsClassic() => ActivityType == SelectionActivityType.None;

        public bool HasNextLinkTarget() => NextLinkTarget != null;

        public TargetAnchorable GetNextLinkTarget() => NextLinkTarget;

        public void SetNextLinkTarget(TargetAnchorable target) => NextLinkTarget = target;

        public InArgument<string> GetExtractSettings() => ExtractSettings;

        public void SetExtractSettings(InArgument<string> settings) => ExtractSettings = settings;

        void IObjectRepositoryTargetData.UpdateUsedVariables(IVariablesProvider variablesProvider) => UpdateUsedVariables(variablesProvider);

        IVariablesProvider IObjectRepositoryTargetData.GetVariablesProvider() => GetVariablesProvider();

        protected override IEnumerable<InArgument<string>> GetArguments()
        {
            return GetTargetArguments(TargetAnchorable).Concat(GetTargetArguments(NextLinkTarget));
        }

        private static IEnumerable<InArgument<string>> GetTargetArguments(TargetAnchorable target)
        {
            if (target == null)
            {
                return Enumerable.Empty<InArgument<string>>();
            }

            return new[] { target.ScopeSelectorArgument }
                .Concat(new Target[] { target }.Concat(target.Anchors.Where(anchor => anchor != null))
                    .SelectMany(t => new[]
                    {
                        t.FullSelectorArgument, t.FuzzySelectorArgument, t.NativeTextArgument, t.CvTextArgument,
                        t.SemanticTextArgument
                    }));
        }

        /// <summary>Hands the library the serialization info of the type.</summary>
        private sealed class MetadataProvider : IObjectRepositoryMetadataProvider
        {
            public SerializationInfo SerializationInfo => ObjectRepositoryTargetData.SerializationInfo;
        }
    }
}
