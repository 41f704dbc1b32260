using UiPath.Platform.ObjectLibrary;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// A screen of the object repository with its content.
    /// </summary>
    internal class ObjectWithScreenContent : ObjectWithContent
    {
        public ObjectWithScreenContent(LibraryObject libraryObject, ObjectRepositoryScreenData content, object resolvedContent = null)
            : base(libraryObject, content, resolvedContent)
        {
        }

        public new ObjectRepositoryScreenData Content => (ObjectRepositoryScreenData)base.Content;
    }
}
