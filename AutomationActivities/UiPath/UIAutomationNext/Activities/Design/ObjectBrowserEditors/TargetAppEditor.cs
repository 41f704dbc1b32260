using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.Shared.ObjectLibrary.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.ObjectBrowserEditors
{
    /// <summary>
    /// Base of the object library editors of screens: the edit shows the application editor window
    /// of the platform for the screen's application, and keeps the application it gives back.
    /// </summary>
    internal abstract class TargetAppEditor : LibraryObjectEditor
    {
        private static readonly SerializationInfo TargetAppSerializationInfo = new(nameof(TargetApp));

        protected TargetAppEditor(IDesignLibraryService library)
            : base(library)
        {
        }

        public override string ContentDisplayName => UiPath_UIAutomationNext.AddToLibrary_Screen;

        public override string Description => string.Empty;

        public override string ContentDisplayColor => "#E0F9E8";

        protected override string ContentIconPackage => nameof(ActivityIcon.UnifiedTarget);

        protected override string ContentIconAssemblyComponentUri => "/UiPath.UIAutomationNext.Activities.Design;component\\LibraryObjectContainerControlStyle.xaml";

        /// <summary>
        /// A reference without an application is declined; the window runs on the UI thread, and an
        /// edit left undecided changes nothing.
        /// </summary>
        protected override async Task<EditResult> ShowEditor(IObjectReference targetRef, IObjectReference parentRef)
        {
            if (targetRef.GetTargetApp() == null)
            {
                return new(false);
            }

            var platformSupport = ServiceResolver.Get<IObjectRepositoryPlatformSupport>();
            var result = await ServiceResolver.Get<IDispatcherService>()
                .InvokeAsync(() => platformSupport.ShowEditorTargetAppAsync(targetRef, parentRef));
            return result.TargetApp == null ? new EditResult(result.Success) : EditResult.FromNewTarget(result.TargetApp);
        }

        protected override SerializationInfo GetSerializationInfo(string type) => TargetAppSerializationInfo;
    }
}
