/*
 * Carries the inputs for opening a selector editor: the activity's model item, the selector
 * argument, and the property that owns it, plus options for forcing the editor, using loose
 * variables and a variables provider, and an optional selection type.
 */
using System.Activities;
using System.Activities.Presentation.Model;
using UiPath.Core;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Core.Activities.Design.Editors
{
    internal class OpenSelectorEditorRequest : IOpenSelectorEditorRequest
    {
        public ModelItem ModelItem { get; set; }

        public ModelItem SelectorPropertyParentModelItem { get; set; }

        public InArgument<string> SelectorArgument { get; set; }

        public string SelectorPropertyName { get; set; }

        /// <summary>
        /// Both flags default to false unless the caller sets them.
        /// </summary>
        public bool ForceSelectorEditor { get; set; } = false;

        public bool UseLooseVariables { get; set; } = false;

        public IVariablesProvider VariablesProvider { get; set; }

        public SelectionType? SelectionType { get; set; }
    }
}
