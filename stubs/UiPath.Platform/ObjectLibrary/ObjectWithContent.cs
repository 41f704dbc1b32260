// Stand-in for UiPath.Platform.ObjectLibrary.ObjectWithContent<T> of the platform's object library:
// a library entry together with its content read back as T.
namespace UiPath.Platform.ObjectLibrary
{
    public class ObjectWithContent<T>
    {
        public ObjectWithContent(LibraryObject libraryObject, T content)
        {
            LibraryObject = libraryObject;
            Content = content;
        }

        public LibraryObject LibraryObject { get; }

        public T Content { get; }

        /// <summary>The content as resolved for its reader, when one was worked out.</summary>
        public object ResolvedContent { get; set; }
    }
}
