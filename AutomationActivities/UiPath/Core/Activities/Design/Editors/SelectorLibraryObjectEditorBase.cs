/*
 * Opens the selector editor dialog for library objects whose type carries a selector. ShowEditor
 * accepts only references of type T, gives them an empty selector if they have none, and wraps the
 * target in a design-time model item through the overridable GetTargetModelItem. It then opens
 * SelectorEditor through InvokeUI and returns the dialog's outcome with the same target as
 * NewTarget. The static Register method sets up the six concrete editors.
 */
using System.Activities.Presentation.Model;
using System.Windows;
using UiPath.Shared.Contracts;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.Shared.ObjectLibrary.ViewModels;

namespace UiPath.Core.Activities.Design.Editors
{
    internal abstract class SelectorLibraryObjectEditorBase<T> : LibraryObjectEditor
        where T : class, IHasSelector, IObjectReference
    {
        private readonly Func<Action, Task> _invokeUI;

        public override string ContentDisplayColor => "#EDEDED";
        protected override string ContentIconPackage => "Selector";
        protected override string ContentIconAssemblyComponentUri => "/UiPath.UIAutomationNext.Activities.Design;component\\LibraryObjectContainerControlStyle.xaml";

        /// <summary>
        /// invokeUI is optional. When it is null, InvokeUI falls back to the WPF dispatcher of the
        /// current application.
        /// </summary>
        protected SelectorLibraryObjectEditorBase(IDesignLibraryService library, Func<Action, Task> invokeUI = null) : base(library)
        {
            _invokeUI = invokeUI;
        }

        public static void Register(object apiObj)
        {
            // Each factory wraps the value it is given in a new DesignLibraryService and passes it
            // to the matching concrete editor.
            Register(apiObj, c => new TargetLibraryObjectEditor(new DesignLibraryService(c)));
            Register(apiObj, c => new PartialTargetLibraryObjectEditor(new DesignLibraryService(c)));
            Register(apiObj, c => new AttachBrowserLibraryObjectEditor(new DesignLibraryService(c)));
            Register(apiObj, c => new OpenBrowserLibraryObjectEditor(new DesignLibraryService(c)));
            Register(apiObj, c => new AttachWindowLibraryObjectEditor(new DesignLibraryService(c)));
            Register(apiObj, c => new OpenApplicationLibraryObjectEditor(new DesignLibraryService(c)));
        }

        /// <summary>
        /// Runs the action through the injected delegate if there is one, otherwise on the WPF
        /// dispatcher of Application.Current. This keeps the dialog on the UI thread.
        /// </summary>
        private async Task InvokeUI(Action action)
        {
            if (_invokeUI != null)
            {
                await _invokeUI(action);
                return;
            }

            await Application.Current.Dispatcher.InvokeAsync(action);
        }

        protected override async Task<EditResult> ShowEditor(IObjectReference targetRef, IObjectReference parentRef)
        {
            // A reference of another type is not edited, and the method returns a result built
            // from false.
            if (targetRef is not T target)
            {
                return new(false);
            }

            // The model item and dialog expect a selector object, so a missing one is created
            // empty before loading.
            target.Selector ??= new();
            var modelItem = GetTargetModelItem(targetRef, parentRef);

            EditResult result = default(bool?);

            await InvokeUI(() =>
            {
                var dialog = new SelectorEditor();
                // result is assigned inside the closure, so it is read only after the awaited UI
                // call finishes.
                result = new(dialog.ShowDialog(modelItem, forceSelectorEditor: true)) { NewTarget = target };
            });
            return result;
        }

        /// <summary>
        /// The base version ignores parentRef. It loads targetRef as the root of a fresh
        /// ModelTreeManager with its own EditingContext and returns that root's model item.
        /// </summary>
        protected virtual ModelItem GetTargetModelItem(IObjectReference targetRef, IObjectReference parentRef)
        {
            var manager = new ModelTreeManager(new System.Activities.Presentation.EditingContext());
            IObjectReference root = targetRef;
            manager.Load(root);
            return manager.GetModelItem(root, false);
        }
    }
}
