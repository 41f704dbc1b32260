/*
 * Holds the editable selector fields of one anchor, picked by AnchorIndex, for a flattened target
 * editor. UpdateAnchor copies an anchor's selectors and search steps into the fields. Initialize
 * stores the target preview and registers rules so that later edits to each field are written back
 * to the matching anchor model item. The search step flags decide in the end which selector fields
 * are shown.
 */
using System;
using System.Activities.DesignViewModels;
using System.Windows;
using UiPath.UIAutomationNext.Activities.Design.Enums;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Utils
{
    internal class FlatAnchorViewModel : FlatTargetViewModel
    {
        private IPortableTargetPreviewViewModel _targetPreviewViewModel;

        public DesignProperty<WebTargetSearchSteps> SearchSteps { get; set; }

        public DesignInArgument<string> FullSelector { get; set; }

        public DesignInArgument<string> FuzzySelector { get; set; }

        public int AnchorIndex { get; set; }

        /// <summary>
        /// A null anchor clears all three values and hides every field. The selector visibility set
        /// below is then overridden by UpdateSelectorVisibility: with steps holding only Selector,
        /// FullSelector ends visible and FuzzySelector hidden.
        /// </summary>
        public void UpdateAnchor(bool isTargetVisible, Target anchor)
        {
            FullSelector.Value = anchor?.FullSelectorArgument;
            FullSelector.IsVisible = isTargetVisible && anchor != null;

            FuzzySelector.Value = anchor?.FuzzySelectorArgument;
            FuzzySelector.IsVisible = isTargetVisible && anchor != null;

            SearchSteps.Value = anchor != null ? (WebTargetSearchSteps)anchor.SearchSteps : default;
            SearchSteps.IsVisible = isTargetVisible && anchor != null;

            UpdateSelectorVisibility(SearchSteps.IsVisible, FullSelector, FuzzySelector, SearchSteps.Value);
        }

        /// <summary>
        /// Must run before any rule fires, since OnAnchorUpdated reads the stored preview. Rule
        /// names take AnchorIndex at registration: scope Target and index 0 give
        /// Target_Anchor0_FullSelector. The callbacks read AnchorIndex when they run.
        /// </summary>
        public void Initialize(IPortableTargetPreviewViewModel targetPreviewViewModel, string scope, BaseActivityViewModel viewModel)
        {
            _targetPreviewViewModel = targetPreviewViewModel;

            viewModel.RegisterRuleForProperty(
                FullSelector,
                () => OnAnchorUpdated(AnchorIndex, am =>
                    am.SetValue(nameof(AnchorPresentationInfo.FullSelectorArgument), FullSelector.Value)),
                $"{scope}_Anchor{AnchorIndex}_{nameof(FullSelector)}");
            viewModel.RegisterRuleForProperty(
                FuzzySelector,
                () => OnAnchorUpdated(AnchorIndex, am =>
                    am.SetValue(nameof(AnchorPresentationInfo.FuzzySelectorArgument), FuzzySelector.Value)),
                $"{scope}_Anchor{AnchorIndex}_{nameof(FuzzySelector)}");
            viewModel.RegisterRuleForProperty(
                SearchSteps,
                OnSearchStepsUpdated,
                $"{scope}_Anchor{AnchorIndex}_{nameof(SearchSteps)}");
        }

        private void OnSearchStepsUpdated()
        {
            OnAnchorUpdated(AnchorIndex, am =>
                am.SetValue(nameof(AnchorPresentationInfo.SearchSteps), (TargetSearchSteps)SearchSteps.Value));

            // Visibility is recomputed even when no anchor model item was found, so toggling a
            // flag still shows or hides the matching selector field.
            UpdateSelectorVisibility(SearchSteps.IsVisible, FullSelector, FuzzySelector, SearchSteps.Value);
        }

        private void OnAnchorUpdated(int anchorIndex, Action<System.Activities.Presentation.Model.ModelItem> callback)
        {
            var anchorModelItem = _targetPreviewViewModel.GetTargetAnchorModelItem(anchorIndex);
            // With no anchor model item for the index, the edit is dropped without error.
            if (anchorModelItem is null)
                return;

            callback(anchorModelItem);
        }
    }
}
