namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// What the classic targets pick on the screen when the user indicates.
    /// </summary>
    public enum SelectionType
    {
        /// <summary>A UI element, the target of an activity.</summary>
        UiElement,

        /// <summary>An element whose selector is being edited.</summary>
        Element,

        /// <summary>An anchor beside the target, or the element of a container activity.</summary>
        Anchor,

        /// <summary>A whole top-level window.</summary>
        Window,

        /// <summary>The element or window in which an image is searched.</summary>
        Image,

        /// <summary>An element picked for its informative screenshot, such as a scope's window.</summary>
        Informative,

        /// <summary>A region that must not be empty; a click on a window picks the whole window.</summary>
        NotEmptyAndWindowSelect,

        /// <summary>An element of a desktop application, not of a web page.</summary>
        Local
    }
}
