namespace UiPath.Shared.ObjectLibrary.Services
{
    /// <summary>
    /// Finds UI elements by their selectors, so that the library search can tell which stored
    /// object stands for an element the user indicated.
    /// </summary>
    internal interface IUiNodeProvider
    {
        /// <summary>The UI node that the selector finds, or null when it finds none.</summary>
        object GetNode(string selector);

        /// <summary>Whether the two nodes are the same UI element.</summary>
        bool AreSame(object node, object other);
    }
}
