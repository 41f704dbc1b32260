/*
 * Connects the object repository's designer requests to this package's dialogs, recorders, finders
 * and highlighters. Each public method either builds a view model or editor and shows it, or runs
 * a find or highlight, and then wraps the outcome in an ObjectRepositoryDesignerResult. When the
 * user cancels or nothing is found, it returns Empty. Services come from the resolver passed to
 * the constructor, and the highlight methods and the anchorable editor run their work through the
 * dispatcher service. Editing a target anchorable first tries a caller-supplied selector editor
 * for classic targets, then falls back to indicating against the application.
 */
using System;
using System.Activities;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.Shared.ObjectLibrary.ViewModels;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.ObjectRecorder;
using UiPath.UIAutomationNext.Activities.Design.ObjectRecorder.Windows;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Properties;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.TargetSelector;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.Windows;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.ObjectBrowserEditors
{
    internal class ObjectRepositoryPlatformSupport : IObjectRepositoryPlatformSupport
    {
        /// <summary>
        /// Every service used here (dispatcher, window, finder, highlight, descriptor provider) is
        /// fetched from this resolver at the moment it is needed rather than held in fields.
        /// </summary>
        private readonly IServiceResolver _resolver;

        public ObjectRepositoryPlatformSupport(IServiceResolver resolver)
        {
            _resolver = resolver;
        }

        /// <summary>
        /// Flags are combined with bitwise OR, so screens report both Edit and Highlight.
        /// </summary>
        public ObjectRepositoryPlatformFeatures TargetAppFeatures =>
            ObjectRepositoryPlatformFeatures.Edit | ObjectRepositoryPlatformFeatures.Highlight;

        public async Task<ObjectRepositoryDesignerResult> IndicateTargetAppAsync()
        {
            var vm = new ApplicationCardViewModel(_resolver);
            // The Application is kept only if it is a TargetAppModel; a null indication result or
            // any other application type leaves screenApp null.
            var screenApp = (await vm.IndicateTarget())?.Application as TargetAppModel;

            return screenApp == null
                ? ObjectRepositoryDesignerResult.Empty()
                : ObjectRepositoryDesignerResult.FromTargetApp(screenApp.ToTargetApp());
        }

        public Task<ObjectRepositoryDesignerResult> ShowEditorTargetAppAsync(IObjectReference targetRef,
            IObjectReference parentRef)
        {
            var vm = new EditTargetAppViewModel(targetRef);
            var editor = new EditTargetAppWindow(vm);

            // ShowDialog returns bool?, so only an explicit true counts as confirmation; false or
            // null fall through to Empty.
            if (editor.ShowDialog() == true)
            {
                var result = vm.GetTargetApp();
                // A confirmed dialog can still yield no target app, which also ends in Empty; on
                // success the view model's variables provider travels with the result.
                if (result != null)
                    return Task.FromResult(ObjectRepositoryDesignerResult.FromTargetApp(result, vm.VariablesProvider));
            }

            return Task.FromResult(ObjectRepositoryDesignerResult.Empty());
        }

        public async Task HighlightTargetAppAsync(IObjectReference targetRef, IObjectReference parentRef,
            CancellationToken token = default)
        {
            // Without a target app there is nothing to highlight, so the method returns before
            // touching the dispatcher.
            if (targetRef.GetTargetApp() == null)
                return;

            await _resolver.Get<IDispatcherService>()
                .InvokeAsync(async () =>
                {
                    var appVm = new ApplicationCardViewModel();
                    await appVm.Highlight(targetRef.ToDesignTargetApp());
                });
        }

        public async Task<ObjectRepositoryDesignerResult> ShowEditorExtractDataAsync(
            IDesignLibraryService libraryService, IObjectReference targetRef, IObjectReference parentRef,
            LibraryObject source = null, bool editMode = false, SelectionActivityType? activityType = null)
        {
            var editor = new ExtractDataEditor(libraryService);
            // The editor's Result, NewParent, NewTarget and NewMetadata map one to one onto
            // Success, TargetApp, TargetAnchorable and Metadata below.
            var editorResult = await editor.ShowEditor(_resolver, targetRef, parentRef, source, editMode, activityType);
            return new ObjectRepositoryDesignerResult
            {
                Success = editorResult.Result,
                TargetApp = editorResult.NewParent,
                TargetAnchorable = editorResult.NewTarget,
                Metadata = editorResult.NewMetadata
            };
        }

        public Task<ObjectRepositoryDesignerResult> ShowXMLEditorAsync(string value)
        {
            var dialog = new XmlEditorDialog(value)
            {
                Title = UiPath_UIAutomationNext.ObjectContentDisplayNameExtractMetadata
            };
            dialog.SetExtractDataHelpLink();
            // The dialog must be confirmed and its text changed; confirming without edits returns
            // Empty, so the caller sees no change.
            if (dialog.ShowOkCancel() && dialog.IsTextUpdated)
            {
                return Task.FromResult(ObjectRepositoryDesignerResult.FromTargetAnchorable(
                    new ExtractMetadataObjectReference
                    {
                        Value = dialog.XmlText
                    }));
            }

            return Task.FromResult(ObjectRepositoryDesignerResult.Empty());
        }

        public ObjectRepositoryPlatformFeatures TargetAnchorableFeatures =>
            ObjectRepositoryPlatformFeatures.Edit | ObjectRepositoryPlatformFeatures.Highlight;

        public async Task<ObjectRepositoryDesignerResult> IndicateTargetAnchorableAsync(
            IDesignLibraryService libraryService, ObjectRepositoryScreenData screenData, bool isSemantic)
        {
            // The second argument is null and the screen data is passed along; unlike the
            // extract-data path, no Metadata is copied into the result.
            var editorResult = await TargetAnchorableEditor.ShowEditor(_resolver, null, screenData, isSemantic: isSemantic);
            return new ObjectRepositoryDesignerResult
            {
                Success = editorResult.Result, TargetApp = editorResult.NewParent, TargetAnchorable = editorResult.NewTarget
            };
        }

        public async Task<ObjectRepositoryDesignerResult> ShowEditorTargetAnchorableAsync(
            IObjectReference objectReference,
            IObjectReference parentRef, bool editMode = false,
            Func<IObjectReference, IObjectReference, IVariablesProvider, InArgument<string>> editWithSelectorEditor =
                null, bool isSemantic = false)
        {
            // The whole flow runs inside the dispatcher's InvokeAsync, and the result of the inner
            // lambda is what the caller awaits.
            return await _resolver.Get<IDispatcherService>().InvokeAsync(async () =>
            {
                var windowService = _resolver.Get<IWindowService>();
                var owningService = _resolver.Get<IObjectRepositoryService>();
                var platformSupport = _resolver.Get<IObjectRepositoryPlatformSupport>();

                // Repository target data gets fresh design data from the repository service before
                // editing; if the service returns null, the existing DesignData is kept.
                if (objectReference is ObjectRepositoryTargetData repositoryTargetData)
                {
                    var data = await owningService.GetDesignData(repositoryTargetData);
                    if (data != null)
                        repositoryTargetData.DesignData = data;
                }

                // For classic targets with a selector-editor callback, the selector editor
                // replaces the whole indication flow, even when the user cancels it; the explicit
                // cast turns the EditResult into the designer result.
                if (EditWithSelectorEditor(objectReference, parentRef, editWithSelectorEditor,
                        out var selectorResult))
                {
                    return (ObjectRepositoryDesignerResult)selectorResult;
                }


                var parentScreen = parentRef as ObjectRepositoryScreenData;
                var target = objectReference.GetTargetAnchorable();
                // The parent application is looked up in order: first the target's own loose
                // target app, then the parent screen's target app, both resolved with the object's
                // variables provider.
                var looseParent = target?.GetLooseTargetApp(objectReference.GetVariablesProvider());
                looseParent ??= parentScreen?.TargetApp?.ToDesignTargetApp(objectReference.GetVariablesProvider());
                // Neither the descriptor lookup nor indication can run without an application, so
                // the user is warned and Empty is returned.
                if (looseParent == null)
                {
                    windowService.ShowWarning(UiPath_UIAutomationNext.IndicateScreenEmptyInfo);
                    return ObjectRepositoryDesignerResult.Empty();
                }

                IApplicationDescriptorElement descriptor = null;
                // The provider is disposed right after the single lookup, and refresh: true is
                // passed for this call.
                using (var provider = _resolver.Get<IDriverDescriptorProvider>())
                    descriptor = await provider.GetApplicationDescriptorAsync(looseParent, refresh: true);
                // A null descriptor splits by mode: outside edit mode it ends in an error, while
                // in edit mode an object-details dialog lets the user edit the stored target or
                // choose to indicate a screen.
                if (descriptor == null)
                {
                    if (!editMode)
                    {
                        _resolver.Get<IWindowService>()
                            .ShowError(UiPath_UIAutomationNext.OpenApplicationError);
                        return ObjectRepositoryDesignerResult.Empty();
                    }

                    var recorderObject = new RecorderObject();
                    recorderObject.ObjectRepositoryTarget =
                        TargetAnchorableEditor.AsTargetData(objectReference);
                    var editVm = new ObjectDetailsViewModel(_resolver)
                    {
                        RecorderObject = recorderObject,
                        IsScopeSelectorVisible = true,
                        IsFooterVisible = false,
                        EnableUiExplorer = false
                    };
                    _ = new ObjectDetailsControl(editVm);
                    new ObjectDetailsWindow(editVm).ShowDialog();
                    // Saving applies the dialog's edits, records which variables the target now
                    // uses, and returns it without any indication.
                    if (editVm.ShouldSaveChanges)
                    {
                        await editVm.ApplyChanges();
                        recorderObject.ObjectRepositoryTarget.UpdateUsedVariables(editVm.VariablesProvider);
                        return ObjectRepositoryDesignerResult.FromTargetAnchorable(
                            recorderObject.ObjectRepositoryTarget, editVm.VariablesProvider);
                    }

                    // Choosing to indicate a screen replaces looseParent with the newly indicated
                    // app and continues to indication below; cancelling that indication, or
                    // closing the dialog without either choice, returns Empty.
                    if (editVm.ShouldIndicateScreen)
                    {
                        var res = await platformSupport.IndicateTargetAppAsync();
                        if (res.TargetApp == null)
                            return ObjectRepositoryDesignerResult.Empty();
                        looseParent = (res.TargetApp as TargetApp)?.ToDesignTargetApp();
                    }
                    else
                    {
                        return ObjectRepositoryDesignerResult.Empty();
                    }
                }

                // The view model starts from the existing target, so indication can edit it rather
                // than start from nothing.
                var vm = new EditorTargetViewModel(objectReference, looseParent, _resolver) { Target = target };
                vm.SelectionActivityType = isSemantic ? SelectionActivityType.Semantic: SelectionActivityType.SimpleSelection;
                // Edit mode indicates with EditAnchor; otherwise Default is used.
                var indicateResult = await vm.IndicateTargetAsync(editMode ? IndicateMode.EditAnchor : IndicateMode.Default);
                var newTarget = vm.GetTarget(indicateResult);
                // A null target from the indication result ends the edit with Empty.
                if (newTarget == null)
                    return ObjectRepositoryDesignerResult.Empty();

                // The indicated element is set before telemetry, which compares the old target
                // with the new one.
                vm.SetIndicatedElement(indicateResult.GetTargetDescriptorElement());
                vm.SendTelemetry(target, newTarget);

                // The new reference is derived from the original one via FromTarget, prepared for
                // saving, and returned with the view model's variables provider.
                var objectRef = objectReference.FromTarget(newTarget);
                vm.PrepareObjectForSave(objectRef);
                return ObjectRepositoryDesignerResult.FromTargetAnchorable(objectRef, vm.GetVariablesProvider());
            });
        }

        public async Task HighlightTargetAnchorableAsync(IObjectReference targetRef, IObjectReference parentRef,
            CancellationToken token = default)
        {
            var target = targetRef.GetTargetAnchorable();
            // References without a target anchorable return at once, before any dispatcher work.
            if (target == null)
                return;

            await _resolver.Get<IDispatcherService>()
                .InvokeAsync(async () =>
                {
                    var windowService = _resolver.Get<IWindowService>();
                    var finder = _resolver.Get<ITargetFindService>();
                    // The application is resolved from the target with the reference's variables;
                    // without one, a warning is shown and nothing is searched.
                    var app = (target as ITargetAnchorable)?.GetLooseTargetApp(targetRef.GetVariablesProvider());
                    if (app == null)
                    {
                        windowService.ShowWarning(UiPath_UIAutomationNext.IndicateScreenEmptyInfo);
                        return;
                    }

                    // Selectors on the reference are resolved before the find request is built,
                    // and the find uses the caller's token.
                    targetRef.ResolveSelectors();
                    var result = await finder.FindAsync(
                        new FindInApplicationRequest { Application = app, Target = (ITarget)target }, token);
                    // A null result, target or UiNode all count as not found and produce the same
                    // warning.
                    var targetUi = result?.Target?.UiNode;
                    if (targetUi == null)
                    {
                        windowService.ShowWarning(UiPath_UIAutomationNext.TargetNotFound);
                        return;
                    }

                    try
                    {
                        // The main window is hidden only for the highlight; the finally block
                        // restores it even if highlighting throws or is cancelled.
                        windowService.HideMainWindow();
                        var uiNodes = new System.Collections.Generic.List<IUiNodeX> { targetUi };
                        // Anchors are highlighted together with the target, and anchors without a
                        // UiNode are dropped; for example, a target with two anchors, one
                        // unresolved, gives a list of two nodes.
                        if (result.Anchors != null)
                        {
                            uiNodes.AddRange(result.Anchors.Select(a => a.UiNode)
                                .Where(n => n != null));
                        }

                        await _resolver.Get<IUiHighlightService>().HighlightAsync(uiNodes, token);
                    }
                    finally
                    {
                        windowService.RestoreMainWindow();
                    }
                });
        }

        public Func<object> GetObjectRecorderFactory()
        {
            // Each call to the returned delegate creates a new factory instance.
            return () => new ObjectRecorderFactory();
        }

        public Func<object> GetAutoCaptureElementsFactory()
        {
            // As above, each delegate call creates a new instance.
            return () => new AutoCaptureElementsFactory();
        }

        private static bool EditWithSelectorEditor(IObjectReference reference,
            IObjectReference parentRef,
            Func<IObjectReference, IObjectReference, IVariablesProvider, InArgument<string>> editWithSelectorEditor,
            out LibraryObjectEditor.EditResult result)
        {
            // The result starts as an EditResult converted from a null bool?, and it stays that
            // way when the callback returns null.
            result = (LibraryObjectEditor.EditResult)(bool?)null;
            // Returns false, so the caller continues with normal indication, unless the reference
            // is repository target data, is classic, and a callback was supplied.
            if (!(reference is IObjectRepositoryTargetData targetData) ||
                !targetData.IsClassic() ||
                editWithSelectorEditor == null)
                return false;

            var variables = targetData.GetVariablesProvider();
            var fullSelectorArgument = editWithSelectorEditor(reference, parentRef, variables);
            // A null argument from the callback leaves the result unchanged, yet the method still
            // returns true, so the caller does not fall back to indication; a non-null argument is
            // cloned onto the target, and the variables it uses are recorded.
            if (fullSelectorArgument != null)
            {
                ((Target)targetData.TargetAnchorable).FullSelectorArgument = fullSelectorArgument.Clone();
                targetData.UpdateUsedVariables(variables);
                result = LibraryObjectEditor.EditResult.FromNewTarget(targetData);
            }

            return true;
        }
    }
}
