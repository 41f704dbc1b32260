/*
 * A dependency pinned to a package version string.
 */
namespace UiPath.Studio.Analyzer.Models
{
    public interface IPackageReference : IDependency
    {
        string Version { get; }
    }
}
