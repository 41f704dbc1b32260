/*
 * Holds a two-valued reuse flag and the key names used for dragged object data.
 */
namespace UiPath.Shared.ObjectLibrary
{
    enum CheckForReuse
    {
        Yes,
        No
    }

    public static class ObjectDragKeys
    {
        public const string ObjectType = nameof(ObjectType);
        public const string Reference = nameof(Reference);
        public const string Content = nameof(Content);
    }
}
