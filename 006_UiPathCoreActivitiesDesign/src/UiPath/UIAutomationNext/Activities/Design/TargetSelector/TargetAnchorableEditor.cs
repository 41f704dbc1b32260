using System;
using System.Activities;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.TargetSelector
{
    /// <summary>
    /// The editor of the targets of the UI automation activities.
    /// </summary>
    internal static class TargetAnchorableEditor
    {
        /// <summary>
        /// Opens the classic selector editor on a target of the object library, in its parent's
        /// scope, and gives back the selector chosen (null when cancelled); the design
        /// registration points it at the classic package's editor.
        /// </summary>
        public static Func<IObjectReference, IObjectReference, IVariablesProvider, InArgument<string>> EditWithSelectorEditorFunc { get; set; }
    }
}
