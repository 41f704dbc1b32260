using System.Activities;
using System.Collections.Generic;
using UiPath.Shared;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Element;

/// <summary>
/// A fuzzy selector argument: the text check of its last tag is edited apart from the selector
/// text, and written back into the last tag when the argument is read.
/// </summary>
internal class FuzzyArgumentSelectorViewModel : ArgumentSelectorViewModel
{
    private string _fuzzyCheckText;
    private GetTextMethod _fuzzyCheckTextMethod;

    public FuzzyArgumentSelectorViewModel(IArgumentStringViewService argumentStringViewService, ISelectorService selectorService)
        : base(argumentStringViewService, selectorService)
    {
    }

    public IEnumerable<LocalizedEnum> FuzzyCheckTextMethods { get; } = LocalizedEnum<GetTextMethod>.GetLocalizedValues();

    public string FuzzyCheckText
    {
        get => _fuzzyCheckText;
        set => SetIfChanged(value, ref _fuzzyCheckText);
    }

    public GetTextMethod FuzzyCheckTextMethod
    {
        get => _fuzzyCheckTextMethod;
        set => SetIfChanged(value, ref _fuzzyCheckTextMethod);
    }

    /// <summary>
    /// Without a check text, or with a text that is not a selector, the argument is the text as
    /// it is.
    /// </summary>
    public override InArgument<string> ArgumentSelector
    {
        get
        {
            if (string.IsNullOrEmpty(FuzzyCheckText) || !SelectorService.TryCreate(Text, out var selector))
            {
                return base.ArgumentSelector;
            }

            return ArgumentStringViewService.StringViewToArgument(SelectorService.UpdateFuzzyChecks(selector, FuzzyCheckTextMethod, FuzzyCheckText).AsText);
        }
    }

    /// <summary>
    /// A check text in the argument's last tag moves to FuzzyCheckText and FuzzyCheckTextMethod,
    /// and the selector text keeps the rest.
    /// </summary>
    public override void SetInitialArgument(InArgument<string> argument)
    {
        base.SetInitialArgument(argument);
        var checks = SelectorService.GetFuzzyChecks(Text);
        if (checks != null)
        {
            Text = checks.Selector;
            FuzzyCheckText = checks.Text;
            FuzzyCheckTextMethod = checks.TextMethod;
            ApplyChanges();
        }
    }
}
