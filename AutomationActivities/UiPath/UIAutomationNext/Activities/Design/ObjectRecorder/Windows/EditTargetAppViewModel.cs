using System.Activities;
using UiPath.Shared.Activities;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.ObjectRecorder.Windows;

/// <summary>
/// The editable details of a screen (target app) of the object library: how its window is found and
/// how it is started. GetTargetApp gives a copy of the screen's application with the edits; a value
/// left as it was keeps its argument.
/// </summary>
internal class EditTargetAppViewModel : BaseViewModel
{
    private readonly TargetApp _targetApp;
    private string _selector;
    private string _url;
    private string _filePath;
    private string _arguments;
    private string _workingDirectory;
    private bool _isExactTitleEnabled;

    public EditTargetAppViewModel(IObjectReference targetRef)
    {
        _targetApp = targetRef?.GetTargetApp();
        VariablesProvider = targetRef?.GetVariablesProvider();
        _selector = _targetApp?.Selector.AsString();
        _url = _targetApp?.Url.AsString();
        _filePath = _targetApp?.FilePath.AsString();
        _arguments = _targetApp?.Arguments.AsString();
        _workingDirectory = _targetApp?.WorkingDirectory.AsString();
        _isExactTitleEnabled = _targetApp?.IsExactTitleEnabled == true;
    }

    public IVariablesProvider VariablesProvider { get; }

    public string Selector { get => _selector; set => SetIfChanged(value, ref _selector); }

    public string Url { get => _url; set => SetIfChanged(value, ref _url); }

    public string FilePath { get => _filePath; set => SetIfChanged(value, ref _filePath); }

    public string Arguments { get => _arguments; set => SetIfChanged(value, ref _arguments); }

    public string WorkingDirectory { get => _workingDirectory; set => SetIfChanged(value, ref _workingDirectory); }

    public bool IsExactTitleEnabled { get => _isExactTitleEnabled; set => SetIfChanged(value, ref _isExactTitleEnabled); }

    /// <summary>
    /// The edited application; null when the reference held none.
    /// </summary>
    public TargetApp GetTargetApp()
    {
        if (_targetApp == null)
            return null;

        var app = (TargetApp)((IObjectReference)_targetApp).ShallowCopy();
        app.Selector = Edited(_targetApp.Selector, _selector);
        app.Url = Edited(_targetApp.Url, _url);
        app.FilePath = Edited(_targetApp.FilePath, _filePath);
        app.Arguments = Edited(_targetApp.Arguments, _arguments);
        app.WorkingDirectory = Edited(_targetApp.WorkingDirectory, _workingDirectory);
        app.IsExactTitleEnabled = _isExactTitleEnabled;
        return app;
    }

    private static InArgument<string> Edited(InArgument<string> original, string text)
    {
        if (original.AsString() == text)
            return original;
        return string.IsNullOrEmpty(text) ? null : new InArgument<string>(text);
    }
}
