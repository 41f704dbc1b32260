using System;
using System.Activities;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.ObjectBrowserEditors;
using UiPath.UIAutomationNext.Activities.Design.ObjectRecorder.Windows;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;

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

        /// <summary>
        /// Indicates an element of the given screen anew (a new one when the reference is null) and
        /// gives back the element entry with the indicated target; false when nothing was indicated.
        /// </summary>
        public static async Task<ObjectEditorResult> ShowEditor(IServiceResolver resolver, IObjectReference objectReference,
            ObjectRepositoryScreenData screenData, bool isSemantic = false)
        {
            var reference = objectReference ?? screenData;
            var app = screenData?.TargetApp?.ToDesignTargetApp(reference.GetVariablesProvider());
            if (app == null)
            {
                resolver.Get<IWindowService>()?.ShowWarning(UiPath_UIAutomationNext.IndicateScreenEmptyInfo);
                return new ObjectEditorResult();
            }

            var target = objectReference.GetTargetAnchorable();
            var vm = new EditorTargetViewModel(reference, app, resolver)
            {
                Target = target,
                SelectionActivityType = isSemantic ? SelectionActivityType.Semantic : SelectionActivityType.SimpleSelection,
            };
            var newTarget = vm.GetTarget(await vm.IndicateTargetAsync(IndicateMode.Default));
            if (newTarget == null)
            {
                return new ObjectEditorResult { Result = false };
            }

            vm.SendTelemetry(target, newTarget);
            var data = (ObjectRepositoryTargetData)(AsTargetData(objectReference) ?? new ObjectRepositoryTargetData()).FromTarget(newTarget);
            data.UpdateUsedVariables(vm.GetVariablesProvider());
            return new ObjectEditorResult { Result = true, NewParent = screenData, NewTarget = data };
        }

        /// <summary>
        /// The reference as an element entry of the object library: the entry itself, or a new
        /// entry around a bare target; null for anything else.
        /// </summary>
        public static ObjectRepositoryTargetData AsTargetData(IObjectReference reference)
        {
            return reference switch
            {
                ObjectRepositoryTargetData data => data,
                TargetAnchorable target => new ObjectRepositoryTargetData { TargetAnchorable = target },
                _ => null,
            };
        }
    }
}
