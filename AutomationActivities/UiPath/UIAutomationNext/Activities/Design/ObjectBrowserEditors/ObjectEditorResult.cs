using UiPath.Shared.ObjectLibrary;

namespace UiPath.UIAutomationNext.Activities.Design.ObjectBrowserEditors
{
    /// <summary>
    /// How an edit of an object library element ended: accepted (true), refused (false) or
    /// undecided (null), with the screen, element and extraction metadata it made.
    /// </summary>
    internal class ObjectEditorResult
    {
        public bool? Result { get; set; }

        public IObjectReference NewParent { get; set; }

        public IObjectReference NewTarget { get; set; }

        public IObjectReference NewMetadata { get; set; }
    }
}
