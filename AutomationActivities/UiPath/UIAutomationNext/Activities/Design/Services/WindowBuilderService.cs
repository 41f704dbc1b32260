using System;
using Microsoft.Win32;
using UiPath.Shared.Recorder.Design;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Builds the designer's helper windows. The helper window follows the web view flag through the
/// recorder's window builder; the offline editor is the web view editor, the only dialog window
/// an offline editor view model is shown in.
/// </summary>
internal class WindowBuilderService : IWindowBuilderService
{
    private readonly WindowBuilder _windowBuilder;

    public WindowBuilderService(IFeaturesService featuresService)
    {
        // One builder is created per service. It takes the features service, so the helper window
        // follows its flags.
        _windowBuilder = new WindowBuilder(featuresService);
    }

    /// <summary>
    /// These three methods always throw NotSupportedException, so callers must not offer these
    /// windows.
    /// </summary>
    public IUseVariableWindowViewModel CreateUseVariableWindow(IVariablesProvider variableProvider, IVariableAwareEditorControl control)
        => throw new NotSupportedException("No use-variable window view ships with the designer.");

    public IPreviewGetTextViewModel CreatePreviewGetTextWindow(IPreviewGetTextOptions options)
        => throw new NotSupportedException("No preview-get-text window view ships with the designer.");

    public IExtractDataSelectAttributeViewModel CreateExtractDataSelectAttributeWindow(IExtractDataSelectAttributeOptions options)
        => throw new NotSupportedException("No extract-data select-attribute window view ships with the designer.");

    public FileDialog CreateFileDialog(IFileDialogOptions options)
    {
        // IsSave picks a save or an open dialog. The options are copied as given, and the dialog
        // is returned without being shown.
        FileDialog dialog = options.IsSave ? new SaveFileDialog() : new OpenFileDialog();
        dialog.Filter = options.Filter;
        dialog.FileName = options.FileName;
        dialog.Title = options.Title;
        dialog.InitialDirectory = options.InitialDirectory;
        return dialog;
    }

    public IHelperWindowViewModel CreateHelperWindow(IHelperControlViewModel controlViewModel)
        => _windowBuilder.CreateHelperWindow(controlViewModel);

    /// <summary>
    /// Each call creates a new window for the given view model.
    /// </summary>
    public IDialogWindow CreateOfflineEditorWindow(ISelectionEditorViewModel editorViewModel)
        => new WebViewEditorWindow(editorViewModel);
}
