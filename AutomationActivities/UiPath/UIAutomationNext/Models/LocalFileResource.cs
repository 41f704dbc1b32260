using UiPath.Platform.ResourceHandling;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// A file the activity saved on this machine, as a local resource.
    /// </summary>
    public class LocalFileResource : ILocalResource
    {
        public LocalFileResource(string fullName, string localPath, string mimeType)
        {
            FullName = fullName;
            LocalPath = localPath;
            MimeType = mimeType;
        }

        public string FullName { get; }

        public string LocalPath { get; }

        public string MimeType { get; }

        public override string ToString() => LocalPath;
    }
}
