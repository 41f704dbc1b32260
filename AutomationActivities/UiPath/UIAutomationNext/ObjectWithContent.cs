using UiPath.Platform.ObjectLibrary;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// An object repository entry found for a selection: the library object, the content read
    /// from it and, when it was worked out, the content resolved for the designers (such as the
    /// screen's application with its variables filled in).
    /// </summary>
    internal class ObjectWithContent
    {
        public ObjectWithContent(LibraryObject libraryObject, ObjectRepositoryData content, object resolvedContent = null)
        {
            LibraryObject = libraryObject;
            Content = content;
            ResolvedContent = resolvedContent;
        }

        public LibraryObject LibraryObject { get; }

        public ObjectRepositoryData Content { get; }

        public object ResolvedContent { get; }
    }
}
