using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// The address of a documentation topic on the site of its domain.
    /// </summary>
    internal static class Documentation
    {
        private const string ProductDocumentationFormat = "https://docs.example/activities/docs/{0}";
        private const string StudioFormat = "https://docs.example/studio/docs/{0}";

        public static string GetUrl(string topic, DocumentationDomain domain = DocumentationDomain.ProductDocumentation)
        {
            return string.Format(domain == DocumentationDomain.Studio ? StudioFormat : ProductDocumentationFormat, topic);
        }

        /// <summary>
        /// The Studio topic on syncing the workflow's targets with the object repository.
        /// </summary>
        public static string GetSyncObjectsUrl() => GetUrl("object-repository-sync-objects", DocumentationDomain.Studio);
    }
}
