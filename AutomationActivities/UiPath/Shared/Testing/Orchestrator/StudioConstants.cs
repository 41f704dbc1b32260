/*
 * Folder names, a metadata extension and a project file name, kept in one place.
 */
namespace UiPath.Shared.Testing.Orchestrator
{
    internal static class StudioConstants
    {
        public const string LocalFolder = ".local";
        public const string AttachmentsFolder = "attachments";
        public const string ScreenshotsFolder = "screenshots";
        /// <summary>
        /// Stored without a leading dot.
        /// </summary>
        public const string MetadataExtension = "json";
        public const string ProjectFileName = "project.json";
    }
}
