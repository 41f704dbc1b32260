/*
 * Result of a selector edit: where it was changed, plus the resulting selector argument.
 */
using System.Activities;

namespace UiPath.Core.Activities.Design.Editors;

interface IOpenSelectorEditorResponse
{
    bool IsUpdatedInSelectorEditor { get; }
    bool IsEditedInExpressionEditor { get; }
    InArgument<string> Selector { get; }
}
