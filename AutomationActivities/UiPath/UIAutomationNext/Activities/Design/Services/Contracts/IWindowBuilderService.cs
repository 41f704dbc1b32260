/*
 * Declares a factory contract, registered as an IService, for building the designer's auxiliary
 * windows. Each member takes the options, provider or view model that the window needs and returns
 * a window view model, a dialog window or a Win32 file dialog for the caller to use.
 */
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IWindowBuilderService: IService
    {
        IUseVariableWindowViewModel CreateUseVariableWindow(IVariablesProvider variableProvider, IVariableAwareEditorControl control);
        IPreviewGetTextViewModel CreatePreviewGetTextWindow(IPreviewGetTextOptions options);
        IExtractDataSelectAttributeViewModel CreateExtractDataSelectAttributeWindow(IExtractDataSelectAttributeOptions options);
        /// <summary>
        /// Returns the abstract Microsoft.Win32.FileDialog base type, so the signature does not fix
        /// which concrete dialog kind is built.
        /// </summary>
        Microsoft.Win32.FileDialog CreateFileDialog(IFileDialogOptions options);
        IHelperWindowViewModel CreateHelperWindow(IHelperControlViewModel controlViewModel);
        IDialogWindow CreateOfflineEditorWindow(ISelectionEditorViewModel editorViewModel);
    }
}
