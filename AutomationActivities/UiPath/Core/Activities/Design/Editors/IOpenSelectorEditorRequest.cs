/*
 * Inputs for opening a selector editor: the model items, the selector argument and its property
 * name, editor and variable flags, a variables provider and an optional selection type.
 */
using System.Activities;
using System.Activities.Presentation.Model;
using UiPath.Core;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Core.Activities.Design.Editors;

interface IOpenSelectorEditorRequest
{
    ModelItem ModelItem { get; }
    ModelItem SelectorPropertyParentModelItem { get; }
    InArgument<string> SelectorArgument { get; }
    string SelectorPropertyName { get; }
    bool ForceSelectorEditor { get; }
    bool UseLooseVariables { get; }
    IVariablesProvider VariablesProvider { get; }
    SelectionType? SelectionType { get; }
}
