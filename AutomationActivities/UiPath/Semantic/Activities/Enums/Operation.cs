/*
 * Operation kinds: copy, paste, default, read, get and set.
 */
namespace UiPath.Semantic.Activities.Enums
{
    internal enum Operation
    {
        Copy,
        Paste,
        Default,
        Read,
        Get,
        Set
    }
}
