// Stand-in for the design host's API contract that tells whether the host supports a feature.
namespace UiPath.Api
{
    public interface IHasFeature
    {
        bool HasFeature(string featureName);
    }
}
