// Stand-in for the design host's API attribute that tags a member with the host feature it needs.
namespace UiPath.Api.Attributes
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class FeatureRequirementAttribute : Attribute
    {
        public FeatureRequirementAttribute(string featureName)
        {
            FeatureName = featureName;
        }

        public string FeatureName { get; }
    }
}
