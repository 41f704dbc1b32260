using UiPath.Platform.ObjectLibrary;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// An element of the object repository with its content.
    /// </summary>
    internal class ObjectWithTargetContent : ObjectWithContent
    {
        public ObjectWithTargetContent(LibraryObject libraryObject, ObjectRepositoryTargetData content, object resolvedContent = null)
            : base(libraryObject, content, resolvedContent)
        {
        }

        public new ObjectRepositoryTargetData Content => (ObjectRepositoryTargetData)base.Content;
    }
}
