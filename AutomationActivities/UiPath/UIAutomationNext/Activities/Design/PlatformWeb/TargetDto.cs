using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb;

/// <summary>
/// One target or anchor as the web editor shows and edits it: its selectors, their accuracy and
/// the state of its panel. The editor sends it back changed, and the view model reads it in Update.
/// </summary>
internal class TargetDto
{
    public string Identifier { get; set; }
    public bool IsTarget { get; set; }
    public int AnchorIndex { get; set; }
    public bool IsExpanded { get; set; }
    public bool IsBusy { get; set; }
    public string ScopeSelector { get; set; }
    public bool IsScopeSelectorEnabled { get; set; }
    public string Selector { get; set; }
    public bool IsSelectorEnabled { get; set; }
    public string FuzzySelector { get; set; }
    public bool IsFuzzySelectorEnabled { get; set; }
    public double FuzzySelectorAccuracy { get; set; }
    public ShowMatchesState MatchesState { get; set; }
    public string ImageBase64 { get; set; }

    public static TargetDto FromViewModel(WebTargetViewModel viewModel)
    {
        return new TargetDto
        {
            Identifier = viewModel.Identifier,
            IsTarget = viewModel.IsTarget,
            AnchorIndex = viewModel.AnchorIndex,
            IsExpanded = viewModel.IsExpanded,
            IsBusy = viewModel.IsBusy,
            ScopeSelector = viewModel.ScopeSelector.Text,
            IsScopeSelectorEnabled = viewModel.ScopeSelector.IsSelectorEnabled,
            Selector = viewModel.Selector.Text,
            IsSelectorEnabled = viewModel.Selector.IsSelectorEnabled,
            FuzzySelector = viewModel.FuzzySelector.Text,
            IsFuzzySelectorEnabled = viewModel.FuzzySelector.IsSelectorEnabled,
            FuzzySelectorAccuracy = viewModel.FuzzySelectorAccuracy,
            MatchesState = viewModel.MatchesState,
            ImageBase64 = viewModel.TargetDescriptor?.Element?.ImageBase64,
        };
    }
}
