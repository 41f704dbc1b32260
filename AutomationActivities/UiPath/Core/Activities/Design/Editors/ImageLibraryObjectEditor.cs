/*
 * Edits image targets in the object library. The editor hides the main window and lets the user
 * pick a screen element together with a snapshot. It then writes the snapshot, as base64, and the
 * scale factor of the element's top parent into the target. All of that selection work runs as one
 * UI action, either through an injected delegate or through the application's WPF dispatcher, and
 * the result is read only after that action has finished.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using UiPath.Core.Activities.Design.Properties;
using UiPath.Shared.Contracts;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.Shared.ObjectLibrary.ViewModels;


namespace UiPath.Core.Activities.Design.Editors
{
    internal class ImageLibraryObjectEditor : LibraryObjectEditor
    {
        /// <summary>
        /// Optional runner for UI actions. When it is null, InvokeUI falls back to
        /// Application.Current.Dispatcher.
        /// </summary>
        private readonly Func<Action, Task> _invokeUI;

        public override string ContentName => "ImageTarget";

        public override string ContentDisplayName => UiPath_Core_Activities_Design.ObjectContentDisplayNameImageTarget;

        public override string Description => UiPath_Core_Activities_Design.ObjectContentDescriptionImageTarget;
        
        public override string ContentDisplayColor => "#EAD9EA";

        protected override string ContentIconPackage => "Selector";

        protected override string ContentIconAssemblyComponentUri => "/UiPath.UIAutomationNext.Activities.Design;component\\LibraryObjectContainerControlStyle.xaml";

        public ImageLibraryObjectEditor(IDesignLibraryService library, Func<Action, Task> invokeUI = null)
            : base(library)
        {
            _invokeUI = invokeUI;
        }

        /// <summary>
        /// The registered factory builds a new editor for each DesignerContract and passes no
        /// invokeUI, so those editors use the dispatcher.
        /// </summary>
        public static void Register(object apiObj)
        {
            LibraryObjectEditor.Register(apiObj, (DesignerContract c) => new ImageLibraryObjectEditor(new DesignLibraryService(c)));
        }

        private async Task InvokeUI(Action action)
        {
            if (_invokeUI != null)
            {
                await _invokeUI(action);
            }
            else
            {
                await Application.Current.Dispatcher.InvokeAsync(action);
            }
        }

        protected override async Task<EditResult> ShowEditor(IObjectReference targetRef, IObjectReference parentRef)
        {
            var target = targetRef as ImageTarget;
            // The lambda assigns this captured local inside the UI action, and it is returned only
            // after the await completes.
            var result = default(EditResult);

            await InvokeUI(() =>
            {
                try
                {
                    // The finally block shows the main window again even when selection fails or
                    // throws.
                    NativeWindow.HideMain();

                    Image img = null;
                    var node = UiElement.SelectNodeWithSnapshot(ref img, true, 200);
                    // A missing node or a missing snapshot reports an unsuccessful edit and leaves
                    // the target unchanged.
                    if (node == null || img == null)
                    {
                        result = new EditResult(false);
                        return;
                    }
                    // The scale factor comes from the topmost parent of the picked node, not from
                    // the node itself.
                    node = node.TopParent();
                    target.TargetImageBase64 = img.Base64;
                    target.InitialScalingFactor = node.ScaleFactor;
                    result = new EditResult(true) { NewTarget = target };
                }
                finally
                {
                    NativeWindow.ShowMain();
                }
            });
            return result;
        }

        protected override SerializationInfo GetSerializationInfo(string type)
        {
            return ImageTarget.SerializationInfo;
        }
    }
}
