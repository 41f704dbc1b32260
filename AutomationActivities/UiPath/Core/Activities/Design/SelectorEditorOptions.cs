using System.Activities.Presentation;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// What the selector editor dialog opens with: the selector to edit, the selector of the
    /// container it continues, and how the element is picked again when the user re-indicates.
    /// </summary>
    public class SelectorEditorOptions
    {
        public SelectorEditorOptions(string selector, string parentSelector, EditingContext context, SelectionType selectionType,
            bool isTriggerSelector, bool isImageActivity, ElementPurpose selectionPurpose)
        {
            Selector = selector;
            ParentSelector = parentSelector;
            Context = context;
            SelectionType = selectionType;
            IsTriggerSelector = isTriggerSelector;
            IsImageActivity = isImageActivity;
            SelectionPurpose = selectionPurpose;
        }

        /// <summary>The selector as the activity holds it (partial inside a container).</summary>
        public string Selector { get; }

        /// <summary>The container's full selector, or null for a top-level selector.</summary>
        public string ParentSelector { get; }

        /// <summary>The editing context of the activity's designer.</summary>
        public EditingContext Context { get; }

        /// <summary>What a re-indication picks: the element or an anchor.</summary>
        public SelectionType SelectionType { get; }

        /// <summary>Whether the selector belongs to a trigger, which watches rather than acts.</summary>
        public bool IsTriggerSelector { get; }

        /// <summary>Whether the selector is the scope of an image search.</summary>
        public bool IsImageActivity { get; }

        /// <summary>What the indicated element is for (text, items, a window...).</summary>
        public ElementPurpose SelectionPurpose { get; }

        /// <summary>Whether the selector continues a container's selector.</summary>
        public bool HasParentSelector => !string.IsNullOrEmpty(ParentSelector);
    }
}
