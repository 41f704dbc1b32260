using System.Activities;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Element;

/// <summary>
/// A selector argument as the editors show it: its text, with variables as the designer writes
/// them, and whether it changed since it was last applied.
/// </summary>
internal class ArgumentSelectorViewModel : BaseViewModel
{
    private string _text;
    private string _appliedText;
    private bool _isSelectorEnabled = true;

    public ArgumentSelectorViewModel(IArgumentStringViewService argumentStringViewService, ISelectorService selectorService)
    {
        ArgumentStringViewService = argumentStringViewService;
        SelectorService = selectorService;
    }

    public IVariablesProvider VariablesProvider { get; set; }

    public string Text
    {
        get => _text;
        set
        {
            if (SetIfChanged(value, ref _text))
            {
                OnPropertyChanged(nameof(HasSelectorChanges));
                OnPropertyChanged(nameof(IsSelectorInvalid));
            }
        }
    }

    public bool IsSelectorEnabled
    {
        get => _isSelectorEnabled;
        set => SetIfChanged(value, ref _isSelectorEnabled);
    }

    /// <summary>
    /// The argument that the text stands for, built anew on each read.
    /// </summary>
    public virtual InArgument<string> ArgumentSelector => ArgumentStringViewService.StringViewToArgument(Text);

    public bool HasSelectorChanges => Text != _appliedText;

    /// <summary>
    /// A text that, with its variables resolved, is not a selector; an empty text is not invalid.
    /// </summary>
    public bool IsSelectorInvalid => !string.IsNullOrWhiteSpace(Text)
        && !SelectorService.TryCreate(ArgumentStringViewService.StringViewToStringViewResolved(Text, VariablesProvider), out _);

    protected IArgumentStringViewService ArgumentStringViewService { get; }

    protected ISelectorService SelectorService { get; }

    /// <summary>
    /// Shows the argument's text as applied, so it starts with no changes.
    /// </summary>
    public virtual void SetInitialArgument(InArgument<string> argument)
    {
        Text = ArgumentStringViewService.ArgumentToStringView(argument);
        ApplyChanges();
    }

    public virtual void ApplyChanges()
    {
        _appliedText = Text;
        OnPropertyChanged(nameof(HasSelectorChanges));
    }
}
