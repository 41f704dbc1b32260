using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.ViewModels;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ObjectBrowserEditors
{
    /// <summary>
    /// What an object repository editor gives back: whether the user accepted, and the screen,
    /// element or extraction metadata to store. Empty means nothing changed.
    /// </summary>
    internal class ObjectRepositoryDesignerResult
    {
        /// <summary>True when accepted, false when refused, null when the user decided nothing.</summary>
        public bool? Success { get; set; }

        public IObjectReference TargetApp { get; set; }

        public IObjectReference TargetAnchorable { get; set; }

        public IObjectReference Metadata { get; set; }

        public static ObjectRepositoryDesignerResult Empty() => new();

        /// <summary>
        /// An accepted application. With the variables its arguments were made with, it is kept as
        /// a screen entry that remembers the ones it uses; without, as the bare application.
        /// </summary>
        public static ObjectRepositoryDesignerResult FromTargetApp(TargetApp targetApp, IVariablesProvider variablesProvider = null)
        {
            IObjectReference result = targetApp;
            if (targetApp != null && variablesProvider != null)
            {
                var screenData = ObjectRepositoryScreenData.FromTargetApp(targetApp);
                screenData.UpdateUsedVariables(variablesProvider);
                result = screenData;
            }

            return new ObjectRepositoryDesignerResult { Success = true, TargetApp = result };
        }

        /// <summary>
        /// An accepted element; a repository entry also keeps the given variables that it uses.
        /// </summary>
        public static ObjectRepositoryDesignerResult FromTargetAnchorable(IObjectReference target, IVariablesProvider variablesProvider = null)
        {
            if (target is ObjectRepositoryData data && variablesProvider != null)
            {
                data.UpdateUsedVariables(variablesProvider);
            }

            return new ObjectRepositoryDesignerResult { Success = true, TargetAnchorable = target };
        }

        /// <summary>
        /// The outcome of the shared library editor: its decision and the element it made.
        /// </summary>
        public static explicit operator ObjectRepositoryDesignerResult(LibraryObjectEditor.EditResult result)
        {
            return new ObjectRepositoryDesignerResult
            {
                Success = result?.Accepted,
                TargetAnchorable = result?.NewTarget
            };
        }
    }
}
