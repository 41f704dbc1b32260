/*
 * Carries what a selector editor session returned: whether the selector was changed there or in
 * the expression editor, and the resulting selector argument.
 */
using System.Activities;

namespace UiPath.Core.Activities.Design.Editors
{
    internal class OpenSelectorEditorResponse : IOpenSelectorEditorResponse
    {
        public bool IsUpdatedInSelectorEditor { get; set; }

        public bool IsEditedInExpressionEditor { get; set; }

        public InArgument<string> Selector { get; set; }
    }
}
