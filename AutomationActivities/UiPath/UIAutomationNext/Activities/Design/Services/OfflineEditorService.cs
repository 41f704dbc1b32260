using System.Linq;
using UiPath.Shared.Recorder.Main;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    /// <summary>
    /// Edits a target without its application: the offline editor of the activity type, shown in
    /// its dialog; the edited elements come back as the application's selection, or null when the
    /// dialog is cancelled.
    /// </summary>
    internal class OfflineEditorService : IOfflineEditorService
    {
        private readonly ISelectionScreenUIComponentFactory _componentFactory;
        private readonly IWindowBuilderService _windowBuilderService;

        public OfflineEditorService(ISelectionScreenUIComponentFactory componentFactory, IWindowBuilderService windowBuilderService)
        {
            _componentFactory = componentFactory;
            _windowBuilderService = windowBuilderService;
        }

        public ISelectionApplicationData OpenOfflineEditor(SelectionActivityType activityType, ITargetApp targetApplication, ITargetAnchorable target, IVariablesProvider variablesProvider)
        {
            var editor = _componentFactory.CreateOfflineEditor(ServiceResolver.Instance, activityType, variablesProvider);
            editor.Initialize(target);
            try
            {
                if (_windowBuilderService.CreateOfflineEditorWindow(editor).ShowDialog() != true)
                {
                    return null;
                }

                var elements = editor.GetElements(targetApplication).ToList();
                return new SelectionApplicationData
                {
                    Application = elements.FirstOrDefault()?.Application,
                    Elements = elements
                };
            }
            finally
            {
                editor.Unload();
            }
        }
    }
}
