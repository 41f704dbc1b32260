// Stand-in for UiPath.Platform.ResourceHandling.ILocalResource of the platform: a file on this
// machine that an activity hands to the next ones, with its name, path and content type.
namespace UiPath.Platform.ResourceHandling
{
    public interface ILocalResource
    {
        string FullName { get; }

        string LocalPath { get; }

        string MimeType { get; }
    }
}
