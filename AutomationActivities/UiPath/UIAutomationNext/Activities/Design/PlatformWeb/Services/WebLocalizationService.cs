/*
 * Builds two fixed string-to-string tables the first time the type is initialized and hands them
 * out through the two parameterless getters of the IWebLocalizationService contract. Each key is
 * the bare member name produced by nameof, and each value is whatever that member of
 * UiPath_UIAutomationNext or RecorderStrings returned at that moment. The second table is a merged
 * copy: its own thirty entries plus every entry of the first table. It therefore depends on the
 * first table already being built when its initializer runs. The getters do no work of their own,
 * and each call returns the same static instance.
 */
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts;
using UiPath.UIAutomationNext.Properties;
using UiPath.Shared.Recorder.Localization;
using System.Collections;
using System.Collections.Immutable;
using UiPath.Shared.Activities;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services
{
    /// <summary>
    /// The class holds no instance state. Both tables are static, so every instance created through
    /// the contract shares the same two dictionaries, and creating an instance costs nothing beyond
    /// the object itself. All real work happens once, in the static field initializers. If either
    /// initializer throws, for example on a duplicate key, the runtime raises a
    /// TypeInitializationException on that access, and every later use of the type fails the same
    /// way. A bad entry therefore breaks both getters, not only the table that contains it.
    /// </summary>
    internal class WebLocalizationService : IWebLocalizationService
    {
        /// <summary>
        /// Maps each key to the value that member returns when this initializer runs. The key is
        /// the unqualified member name given by nameof, so nameof(UiPath_UIAutomationNext.Apply)
        /// yields "Apply". The collection initializer calls Add for each pair, so a repeated key
        /// throws ArgumentException. Because nameof drops the class name, a RecorderStrings member
        /// and a UiPath_UIAutomationNext member with the same name would also collide. Values are
        /// read once, so later changes to what those members return never reach this table. Lookups
        /// use the default ordinal, case-sensitive comparer, so "apply" does not find "Apply".
        /// Blank lines inside the initializer only group entries and have no effect.
        /// </summary>
        private static readonly IDictionary<string, string> s_selectionScreenLocalizationData = new Dictionary<string, string>()
        {
            { nameof(UiPath_UIAutomationNext.SelectionHelperTitle), UiPath_UIAutomationNext.SelectionHelperTitle },
            { nameof(UiPath_UIAutomationNext.WingmanSelectionHelperTitle), UiPath_UIAutomationNext.WingmanSelectionHelperTitle },
            { nameof(UiPath_UIAutomationNext.SelectionPause), UiPath_UIAutomationNext.SelectionPause },
            { nameof(UiPath_UIAutomationNext.SelectionResume), UiPath_UIAutomationNext.SelectionResume },
            { nameof(UiPath_UIAutomationNext.Settings), UiPath_UIAutomationNext.Settings },
            { nameof(UiPath_UIAutomationNext.Screenshot), UiPath_UIAutomationNext.Screenshot },
            { nameof(UiPath_UIAutomationNext.Executing), UiPath_UIAutomationNext.Executing },
            { nameof(UiPath_UIAutomationNext.TargetWindowAutoApply), UiPath_UIAutomationNext.TargetWindowAutoApply },
            { nameof(UiPath_UIAutomationNext.Validate), UiPath_UIAutomationNext.Validate },
            { nameof(UiPath_UIAutomationNext.ValidateSelectionPausedTooltip), UiPath_UIAutomationNext.ValidateSelectionPausedTooltip },
            { nameof(UiPath_UIAutomationNext.ClearTarget), UiPath_UIAutomationNext.ClearTarget },
            { nameof(UiPath_UIAutomationNext.ClearTargetDescription), UiPath_UIAutomationNext.ClearTargetDescription },
            { nameof(UiPath_UIAutomationNext.DeleteAnchorDescription), UiPath_UIAutomationNext.DeleteAnchorDescription },
            { nameof(UiPath_UIAutomationNext.Apply), UiPath_UIAutomationNext.Apply },
            { nameof(UiPath_UIAutomationNext.ApplyDescription), UiPath_UIAutomationNext.ApplyDescription },
            { nameof(UiPath_UIAutomationNext.Confirm), UiPath_UIAutomationNext.Confirm },
            { nameof(UiPath_UIAutomationNext.ConfirmDescription), UiPath_UIAutomationNext.ConfirmDescription },
            { nameof(UiPath_UIAutomationNext.ConfirmPausedDescription), UiPath_UIAutomationNext.ConfirmPausedDescription },
            { nameof(UiPath_UIAutomationNext.Cancel), UiPath_UIAutomationNext.Cancel },
            { nameof(UiPath_UIAutomationNext.CancelDescription), UiPath_UIAutomationNext.CancelDescription },
            { nameof(UiPath_UIAutomationNext.Save), UiPath_UIAutomationNext.Save },
            { nameof(UiPath_UIAutomationNext.DoNotSave), UiPath_UIAutomationNext.DoNotSave },
            { nameof(UiPath_UIAutomationNext.ExitHelperMessage), UiPath_UIAutomationNext.ExitHelperMessage },
            { nameof(UiPath_UIAutomationNext.QuestionCaption), UiPath_UIAutomationNext.QuestionCaption },
            { nameof(UiPath_UIAutomationNext.PropertyFuzzySelector), UiPath_UIAutomationNext.PropertyFuzzySelector },
            { nameof(UiPath_UIAutomationNext.LabelStrictSelector), UiPath_UIAutomationNext.LabelStrictSelector },
            { nameof(UiPath_UIAutomationNext.ComputerVisionLabel), UiPath_UIAutomationNext.ComputerVisionLabel },
            { nameof(UiPath_UIAutomationNext.ComputerVisionEnabledInfo), UiPath_UIAutomationNext.ComputerVisionEnabledInfo },
            { nameof(UiPath_UIAutomationNext.ShowComputerVisionMatches), UiPath_UIAutomationNext.ShowComputerVisionMatches },
            { nameof(UiPath_UIAutomationNext.TabSelector), UiPath_UIAutomationNext.TabSelector },
            { nameof(UiPath_UIAutomationNext.CategoryOptions), UiPath_UIAutomationNext.CategoryOptions },
            { nameof(UiPath_UIAutomationNext.EnforceElementVisibility), UiPath_UIAutomationNext.EnforceElementVisibility },
            { nameof(UiPath_UIAutomationNext.ElementVisibilityInteractive), UiPath_UIAutomationNext.ElementVisibilityInteractive },
            { nameof(UiPath_UIAutomationNext.None), UiPath_UIAutomationNext.None },
            { nameof(UiPath_UIAutomationNext.EnableResponsivePositioning), UiPath_UIAutomationNext.EnableResponsivePositioning },
            { nameof(UiPath_UIAutomationNext.EnableResponsivePositioningTooltip), UiPath_UIAutomationNext.EnableResponsivePositioningTooltip },
            { nameof(UiPath_UIAutomationNext.DoNotShowAgain), UiPath_UIAutomationNext.DoNotShowAgain },
            { nameof(UiPath_UIAutomationNext.DoNotShowAgainDescription), UiPath_UIAutomationNext.DoNotShowAgainDescription },
            { nameof(UiPath_UIAutomationNext.Delete), UiPath_UIAutomationNext.Delete },
            { nameof(UiPath_UIAutomationNext.EnableHoverableSelection), UiPath_UIAutomationNext.EnableHoverableSelection },
            { nameof(UiPath_UIAutomationNext.DisableHoverableSelectionTooltip), UiPath_UIAutomationNext.DisableHoverableSelectionTooltip },
            { nameof(UiPath_UIAutomationNext.EnableHoverableSelectionTooltip), UiPath_UIAutomationNext.EnableHoverableSelectionTooltip },
            { nameof(UiPath_UIAutomationNext.EnableComputerVision), UiPath_UIAutomationNext.EnableComputerVision },
            { nameof(UiPath_UIAutomationNext.EnableComputerVisionTooltip), UiPath_UIAutomationNext.EnableComputerVisionTooltip },
            { nameof(UiPath_UIAutomationNext.WingmanPropertiesConfirmTooltip), UiPath_UIAutomationNext.WingmanPropertiesConfirmTooltip },
            { nameof(UiPath_UIAutomationNext.PropertiesButtonDescription), UiPath_UIAutomationNext.PropertiesButtonDescription },
            { nameof(UiPath_UIAutomationNext.CopyToClipboardLabel), UiPath_UIAutomationNext.CopyToClipboardLabel },
            { nameof(UiPath_UIAutomationNext.ShowMatchesToolTip), UiPath_UIAutomationNext.ShowMatchesToolTip },
            { nameof(UiPath_UIAutomationNext.UseVariableMenuItemNoShortcut), UiPath_UIAutomationNext.UseVariableMenuItemNoShortcut },
            { nameof(UiPath_UIAutomationNext.EditVariableMenuItemNoShortcut), UiPath_UIAutomationNext.EditVariableMenuItemNoShortcut },
            { nameof(UiPath_UIAutomationNext.UseVariableDefaultValue), UiPath_UIAutomationNext.UseVariableDefaultValue },
            { nameof(UiPath_UIAutomationNext.VariableToolTipPrefix), UiPath_UIAutomationNext.VariableToolTipPrefix },
            { nameof(UiPath_UIAutomationNext.NoDefaultValue), UiPath_UIAutomationNext.NoDefaultValue },
            { nameof(UiPath_UIAutomationNext.UseVariableName), UiPath_UIAutomationNext.UseVariableName },
            { nameof(UiPath_UIAutomationNext.InsertVariableToolTip), UiPath_UIAutomationNext.InsertVariableToolTip },
            { nameof(UiPath_UIAutomationNext.OverrideDefaultValueTooltip), UiPath_UIAutomationNext.OverrideDefaultValueTooltip },
            { nameof(UiPath_UIAutomationNext.DeleteVariableMenuItem), UiPath_UIAutomationNext.DeleteVariableMenuItem },
            { nameof(UiPath_UIAutomationNext.VariableSaveInvalidNameError), UiPath_UIAutomationNext.VariableSaveInvalidNameError },
            { nameof(UiPath_UIAutomationNext.VariableSaveInvalidDefaultValueTypeError), UiPath_UIAutomationNext.VariableSaveInvalidDefaultValueTypeError },
            { nameof(UiPath_UIAutomationNext.UseVariableReadOnlyNameWarning), UiPath_UIAutomationNext.UseVariableReadOnlyNameWarning },
            { nameof(UiPath_UIAutomationNext.Argument), UiPath_UIAutomationNext.Argument },
            { nameof(UiPath_UIAutomationNext.Yes), UiPath_UIAutomationNext.Yes },
            { nameof(UiPath_UIAutomationNext.No), UiPath_UIAutomationNext.No },
            { nameof(UiPath_UIAutomationNext.OK), UiPath_UIAutomationNext.OK },
            { nameof(UiPath_UIAutomationNext.StrictMatchDisplayName), UiPath_UIAutomationNext.StrictMatchDisplayName },
            { nameof(UiPath_UIAutomationNext.FuzzyMatchDisplayName), UiPath_UIAutomationNext.FuzzyMatchDisplayName },
            { nameof(UiPath_UIAutomationNext.SearchSubStepTextFuzzy), UiPath_UIAutomationNext.SearchSubStepTextFuzzy },
            { nameof(UiPath_UIAutomationNext.SearchSubStepTextStrict), UiPath_UIAutomationNext.SearchSubStepTextStrict },
            { nameof(UiPath_UIAutomationNext.PropertyClose), UiPath_UIAutomationNext.PropertyClose },
            { nameof(UiPath_UIAutomationNext.InvalidSelector), UiPath_UIAutomationNext.InvalidSelector },
            { nameof(UiPath_UIAutomationNext.InvalidSelectors), UiPath_UIAutomationNext.InvalidSelectors },
            { nameof(UiPath_UIAutomationNext.ActivityNameAutopilotGenerate), UiPath_UIAutomationNext.ActivityNameAutopilotGenerate },
            { nameof(UiPath_UIAutomationNext.ActivityNameClick), UiPath_UIAutomationNext.ActivityNameClick },
            { nameof(UiPath_UIAutomationNext.ActivityNameCheck), UiPath_UIAutomationNext.ActivityNameCheck },
            { nameof(UiPath_UIAutomationNext.ActivityNameGetText), UiPath_UIAutomationNext.ActivityNameGetText },
            { nameof(UiPath_UIAutomationNext.ActivityNameGoToUrl), UiPath_UIAutomationNext.ActivityNameGoToUrl },
            { nameof(UiPath_UIAutomationNext.ActivityNameHover), UiPath_UIAutomationNext.ActivityNameHover },
            { nameof(UiPath_UIAutomationNext.ActivityNameKeyboardShortcut), UiPath_UIAutomationNext.ActivityNameKeyboardShortcut },
            { nameof(UiPath_UIAutomationNext.ActivityNameSelectItem), UiPath_UIAutomationNext.ActivityNameSelectItem },
            { nameof(UiPath_UIAutomationNext.ActivityNameTypeInto), UiPath_UIAutomationNext.ActivityNameTypeInto },
            { nameof(UiPath_UIAutomationNext.ActivityNameTakeScreenshot), UiPath_UIAutomationNext.ActivityNameTakeScreenshot },
            { nameof(UiPath_UIAutomationNext.ActivityNameGetAttribute), UiPath_UIAutomationNext.ActivityNameGetAttribute },
            { nameof(UiPath_UIAutomationNext.ActivityNameMouseScroll), UiPath_UIAutomationNext.ActivityNameMouseScroll },
            { nameof(UiPath_UIAutomationNext.ActivityNameCheckElement), UiPath_UIAutomationNext.ActivityNameCheckElement },

            { nameof(UiPath_UIAutomationNext.WingmanPromptPlaceHolder), UiPath_UIAutomationNext.WingmanPromptPlaceHolder },
            { nameof(UiPath_UIAutomationNext.WingmanAddActivitySearchPlaceHolder), UiPath_UIAutomationNext.WingmanAddActivitySearchPlaceHolder },
            { nameof(UiPath_UIAutomationNext.WingmanSubmitSpinner), UiPath_UIAutomationNext.WingmanSubmitSpinner },
            { nameof(UiPath_UIAutomationNext.WorkflowActivitiesPageTitle), UiPath_UIAutomationNext.WorkflowActivitiesPageTitle },
            { nameof(UiPath_UIAutomationNext.WorkflowActivitiesTest), UiPath_UIAutomationNext.WorkflowActivitiesTest},
            { nameof(UiPath_UIAutomationNext.WorkflowActivitiesTestDescription), UiPath_UIAutomationNext.WorkflowActivitiesTestDescription},
            { nameof(UiPath_UIAutomationNext.WorkflowActivitiesStop), UiPath_UIAutomationNext.WorkflowActivitiesStop},
            { nameof(UiPath_UIAutomationNext.WorkflowActivitiesProperties), UiPath_UIAutomationNext.WorkflowActivitiesProperties},
            { nameof(UiPath_UIAutomationNext.WorkflowActivitiesRemove), UiPath_UIAutomationNext.WorkflowActivitiesRemove},
            { nameof(UiPath_UIAutomationNext.WorkflowActivitiesRename),UiPath_UIAutomationNext.WorkflowActivitiesRename },

            { nameof(UiPath_UIAutomationNext.Discard), UiPath_UIAutomationNext.Discard },
            { nameof(UiPath_UIAutomationNext.GoBack), UiPath_UIAutomationNext.GoBack },

            { nameof(UiPath_UIAutomationNext.OpenPauseMenu), UiPath_UIAutomationNext.OpenPauseMenu },
            { nameof(UiPath_UIAutomationNext.OpenSelectorEditor), UiPath_UIAutomationNext.OpenSelectorEditor },
            { nameof(UiPath_UIAutomationNext.PropertyTarget), UiPath_UIAutomationNext.PropertyTarget },
            { nameof(UiPath_UIAutomationNext.TargetWindowAnchor), UiPath_UIAutomationNext.TargetWindowAnchor },
            { nameof(UiPath_UIAutomationNext.EnableNativeScraping), UiPath_UIAutomationNext.EnableNativeScraping },
            { nameof(UiPath_UIAutomationNext.EnableNativeScrapingTooltip), UiPath_UIAutomationNext.EnableNativeScrapingTooltip },
            { nameof(UiPath_UIAutomationNext.NativeScrapingEnabledInfo), UiPath_UIAutomationNext.NativeScrapingEnabledInfo },
            { nameof(UiPath_UIAutomationNext.EnableNewExperience), UiPath_UIAutomationNext.EnableNewExperience },
            { nameof(UiPath_UIAutomationNext.EnableNewExperienceTooltip), UiPath_UIAutomationNext.EnableNewExperienceTooltip },
            { nameof(UiPath_UIAutomationNext.DismissNewExperienceBannerTooltip), UiPath_UIAutomationNext.DismissNewExperienceBannerTooltip },

            { nameof(UiPath_UIAutomationNext.Primary), UiPath_UIAutomationNext.Primary },
            { nameof(UiPath_UIAutomationNext.Fallback), UiPath_UIAutomationNext.Fallback },

            { nameof(UiPath_UIAutomationNext.CopyToClipboardSelectorDescription), UiPath_UIAutomationNext.CopyToClipboardSelectorDescription },
            { nameof(UiPath_UIAutomationNext.CopyToClipboardFuzzySelectorDescription), UiPath_UIAutomationNext.CopyToClipboardFuzzySelectorDescription },
            { nameof(UiPath_UIAutomationNext.ShowAllMatchesCvSelectorDescription), UiPath_UIAutomationNext.ShowAllMatchesCvSelectorDescription },
            { nameof(UiPath_UIAutomationNext.ShowAllMatchesFuzzySelectorDescription), UiPath_UIAutomationNext.ShowAllMatchesFuzzySelectorDescription },
            { nameof(UiPath_UIAutomationNext.ShowAllMatchesSelectorDescription), UiPath_UIAutomationNext.ShowAllMatchesSelectorDescription },
            { nameof(UiPath_UIAutomationNext.CopyToClipboardTabSelectorDescription), UiPath_UIAutomationNext.CopyToClipboardTabSelectorDescription },
            { nameof(UiPath_UIAutomationNext.OpenSelectorEditorTabSelectorDescription), UiPath_UIAutomationNext.OpenSelectorEditorTabSelectorDescription },
            { nameof(UiPath_UIAutomationNext.OpenSelectorEditorSelectorDescription), UiPath_UIAutomationNext.OpenSelectorEditorSelectorDescription },
            { nameof(UiPath_UIAutomationNext.OpenSelectorEditorFuzzySelectorDescription), UiPath_UIAutomationNext.OpenSelectorEditorFuzzySelectorDescription },

            { nameof(UiPath_UIAutomationNext.LabelNativeText), UiPath_UIAutomationNext.LabelNativeText},
            { nameof(UiPath_UIAutomationNext.TargetSearchStepImage), UiPath_UIAutomationNext.TargetSearchStepImage},
            { nameof(UiPath_UIAutomationNext.SelectorFindOneMatch), UiPath_UIAutomationNext.SelectorFindOneMatch},
            { nameof(UiPath_UIAutomationNext.SelectorFindAllMatches), UiPath_UIAutomationNext.SelectorFindAllMatches},
            { nameof(UiPath_UIAutomationNext.CaseSensitiveToolTip), UiPath_UIAutomationNext.CaseSensitiveToolTip},
            { nameof(UiPath_UIAutomationNext.ImageLabel), UiPath_UIAutomationNext.ImageLabel},
            { nameof(UiPath_UIAutomationNext.TargetWindowAccuracy), UiPath_UIAutomationNext.TargetWindowAccuracy},
            { nameof(UiPath_UIAutomationNext.FuzzyFiltersTitle), UiPath_UIAutomationNext.FuzzyFiltersTitle},
            { nameof(UiPath_UIAutomationNext.TargetWindowCandidatesAccuracy), UiPath_UIAutomationNext.TargetWindowCandidatesAccuracy},
            { nameof(UiPath_UIAutomationNext.FuzzyThresholdAccuracyDescription), UiPath_UIAutomationNext.FuzzyThresholdAccuracyDescription},
            { nameof(UiPath_UIAutomationNext.TargetWindowImageAccuracy), UiPath_UIAutomationNext.TargetWindowImageAccuracy},
            { nameof(UiPath_UIAutomationNext.ShowNativeScrapingMatches), UiPath_UIAutomationNext.ShowNativeScrapingMatches },
            { nameof(UiPath_UIAutomationNext.ShowAllMatchesImageSelectorDescription), UiPath_UIAutomationNext.ShowAllMatchesImageSelectorDescription },
            { nameof(UiPath_UIAutomationNext.ShowAllMatchesNativeTextSelectorDescription), UiPath_UIAutomationNext.ShowAllMatchesNativeTextSelectorDescription },
            { nameof(UiPath_UIAutomationNext.AncestryViewTitle), UiPath_UIAutomationNext.AncestryViewTitle },
            { nameof(UiPath_UIAutomationNext.CloseAncestorViewTooltip), UiPath_UIAutomationNext.CloseAncestorViewTooltip },
            { nameof(UiPath_UIAutomationNext.RefreshImageLabel), UiPath_UIAutomationNext.RefreshImageLabel },
            { nameof(UiPath_UIAutomationNext.LiveValues), UiPath_UIAutomationNext.LiveValues },
            { nameof(UiPath_UIAutomationNext.SwitchRawEditorTooltip), UiPath_UIAutomationNext.SwitchRawEditorTooltip },
            { nameof(UiPath_UIAutomationNext.SwitchAttributesViewTooltip), UiPath_UIAutomationNext.SwitchAttributesViewTooltip },
            { nameof(UiPath_UIAutomationNext.OpenAcestorViewTooltip), UiPath_UIAutomationNext.OpenAcestorViewTooltip },
            { nameof(UiPath_UIAutomationNext.SelectBreadCrumbDescription), UiPath_UIAutomationNext.SelectBreadCrumbDescription },
            { nameof(UiPath_UIAutomationNext.SelectAncestorTagDescription), UiPath_UIAutomationNext.SelectAncestorTagDescription },
            { nameof(UiPath_UIAutomationNext.ChangeAttributeAccuracyTooltip), UiPath_UIAutomationNext.ChangeAttributeAccuracyTooltip },
            { nameof(UiPath_UIAutomationNext.ChangeAttributeAccuracyDescription), UiPath_UIAutomationNext.ChangeAttributeAccuracyDescription },
            { nameof(UiPath_UIAutomationNext.ChangeCandidatesAccuracyTooltip), UiPath_UIAutomationNext.ChangeCandidatesAccuracyTooltip },
            { nameof(UiPath_UIAutomationNext.SelectorEditorTargetWindowTitle), UiPath_UIAutomationNext.SelectorEditorTargetWindowTitle },
            { nameof(UiPath_UIAutomationNext.SelectorEditorAnchorWindowTitle), UiPath_UIAutomationNext.SelectorEditorAnchorWindowTitle },
            { nameof(UiPath_UIAutomationNext.TextEditorTitle), UiPath_UIAutomationNext.TextEditorTitle },
            { nameof(UiPath_UIAutomationNext.InsertVariable), UiPath_UIAutomationNext.InsertVariable },
            { nameof(UiPath_UIAutomationNext.TargetWindowAutoApplyTooltip), UiPath_UIAutomationNext.TargetWindowAutoApplyTooltip },
            { nameof(UiPath_UIAutomationNext.WaitForReadyNone), UiPath_UIAutomationNext.WaitForReadyNone },
            { nameof(UiPath_UIAutomationNext.WaitForReadyInteractive), UiPath_UIAutomationNext.WaitForReadyInteractive },
            { nameof(UiPath_UIAutomationNext.WaitForReadyComplete), UiPath_UIAutomationNext.WaitForReadyComplete },
            { nameof(UiPath_UIAutomationNext.PropertyWaitForReady), UiPath_UIAutomationNext.PropertyWaitForReady },
            { nameof(UiPath_UIAutomationNext.TopLevelSelector), UiPath_UIAutomationNext.TopLevelSelector },
            { nameof(UiPath_UIAutomationNext.EnableRegionSelectionTooltip), UiPath_UIAutomationNext.EnableRegionSelectionTooltip },
            { nameof(UiPath_UIAutomationNext.EditSelectorDescription), UiPath_UIAutomationNext.EditSelectorDescription },
            { nameof(UiPath_UIAutomationNext.SaveDisabledTooltip), UiPath_UIAutomationNext.SaveDisabledTooltip },
            { nameof(UiPath_UIAutomationNext.SwitchToAttributesDisabledTooltip), UiPath_UIAutomationNext.SwitchToAttributesDisabledTooltip },
            { nameof(UiPath_UIAutomationNext.CvSelectorWithoutValueError), UiPath_UIAutomationNext.CvSelectorWithoutValueError },
            { nameof(UiPath_UIAutomationNext.ReindicateButtonTitle), UiPath_UIAutomationNext.ReindicateButtonTitle },
            { nameof(UiPath_UIAutomationNext.ReindicateButtonDescription), UiPath_UIAutomationNext.ReindicateButtonDescription },
            { nameof(UiPath_UIAutomationNext.ValidateButtonFromAdvancedEditorDescription), UiPath_UIAutomationNext.ValidateButtonFromAdvancedEditorDescription },
            { nameof(UiPath_UIAutomationNext.SaveButtonFromAdvancedEditorDescription), UiPath_UIAutomationNext.SaveButtonFromAdvancedEditorDescription },
            { nameof(UiPath_UIAutomationNext.CancelButtonFromAdvancedEditorDescription), UiPath_UIAutomationNext.CancelButtonFromAdvancedEditorDescription },
            { nameof(UiPath_UIAutomationNext.AdvancedEditorFieldEdited), UiPath_UIAutomationNext.AdvancedEditorFieldEdited },
            { nameof(UiPath_UIAutomationNext.ElementVisibilityVisible), UiPath_UIAutomationNext.ElementVisibilityVisible },
            { nameof(UiPath_UIAutomationNext.MatchScoreTooltip), UiPath_UIAutomationNext.MatchScoreTooltip },
            { nameof(UiPath_UIAutomationNext.NoMatchesFoundValidationStatus), UiPath_UIAutomationNext.NoMatchesFoundValidationStatus },
            { nameof(UiPath_UIAutomationNext.MatchesFoundValidationStatus), UiPath_UIAutomationNext.MatchesFoundValidationStatus },
            { nameof(UiPath_UIAutomationNext.ChangesNotValidatedValidationStatus), UiPath_UIAutomationNext.ChangesNotValidatedValidationStatus },
            { nameof(UiPath_UIAutomationNext.AdvancedEditorAttributeEdited), UiPath_UIAutomationNext.AdvancedEditorAttributeEdited },
            { nameof(RecorderStrings.TimerWindowMessage), RecorderStrings.TimerWindowMessage },
            { nameof(RecorderStrings.DeleteAnchor), RecorderStrings.DeleteAnchor },
            { nameof(RecorderStrings.DeleteTarget), RecorderStrings.DeleteTarget},

            { nameof(UiPath_UIAutomationNext.VariablesToggle), UiPath_UIAutomationNext.VariablesToggle },
            { nameof(UiPath_UIAutomationNext.VariablesCreateNewVariable), UiPath_UIAutomationNext.VariablesCreateNewVariable },
            { nameof(UiPath_UIAutomationNext.VariablesSearchTooltip), UiPath_UIAutomationNext.VariablesSearchTooltip },
            { nameof(UiPath_UIAutomationNext.VariablesUseLabel), UiPath_UIAutomationNext.VariablesUseLabel },
        };

        /// <summary>
        /// Implements the contract's selection getter without copying. The caller receives the
        /// static dictionary itself, typed as IDictionary, so any Add, Remove or indexer assignment
        /// it makes changes the table that every later caller of this method sees. The merged
        /// extract-data table does not pick up such a change, because it was copied from this one
        /// during type initialization. The result holds only the selection entries; the thirty
        /// extract-data keys are not in it.
        /// </summary>
        public IDictionary<string, string> GetSelectionLocalizationData()
        {
            // Returning the field directly means two calls give reference-equal results. A caller
            // that wants to edit the entries without affecting other callers has to copy them
            // first, for example with new Dictionary<string, string>(result).
            return s_selectionScreenLocalizationData;
        }

        /// <summary>
        /// Starts from thirty extract-data entries, appends every pair of the selection table with
        /// Concat, and turns the sequence into a new, independent dictionary with ToDictionary.
        /// This works only because C# runs static field initializers in textual order. The
        /// selection table is declared above, so it is already built here; declared below, it would
        /// still be null and Concat would throw ArgumentNullException during type initialization.
        /// ToDictionary throws ArgumentException on any key present in both sources, so adding a
        /// "Save" entry here would break the type. With N selection entries, the result holds 30 +
        /// N. The temporary dictionary built first serves only as a source and is then discarded.
        /// </summary>
        private static readonly IDictionary<string, string> s_extractDataLocalizationData = new Dictionary<string, string>()
        {
            { nameof(UiPath_UIAutomationNext.DataScrapingMergedWizardTitle), UiPath_UIAutomationNext.DataScrapingMergedWizardTitle },
            { nameof(UiPath_UIAutomationNext.SaveAndClose), UiPath_UIAutomationNext.SaveAndClose },
            { nameof(UiPath_UIAutomationNext.ExtractDataAddNewElement), UiPath_UIAutomationNext.ExtractDataAddNewElement },
            { nameof(UiPath_UIAutomationNext.ExtractDataAddNewElementTooltip), UiPath_UIAutomationNext.ExtractDataAddNewElementTooltip },
            { nameof(UiPath_UIAutomationNext.PropertyLimitType), UiPath_UIAutomationNext.PropertyLimitType },
            { nameof(UiPath_UIAutomationNext.ExtractDataLimitRows), UiPath_UIAutomationNext.ExtractDataLimitRows },
            { nameof(UiPath_UIAutomationNext.ExtractDataLimitNoLimit), UiPath_UIAutomationNext.ExtractDataLimitNoLimit },
            { nameof(UiPath_UIAutomationNext.ExtractDataLimitPages), UiPath_UIAutomationNext.ExtractDataLimitPages },
            { nameof(UiPath_UIAutomationNext.ExtractDataAutoExtract), UiPath_UIAutomationNext.ExtractDataAutoExtract },
            { nameof(UiPath_UIAutomationNext.ExtractDataAutoExtractTooltip), UiPath_UIAutomationNext.ExtractDataAutoExtractTooltip },
            { nameof(UiPath_UIAutomationNext.ExtractDataLimitLabel), UiPath_UIAutomationNext.ExtractDataLimitLabel },
            { nameof(UiPath_UIAutomationNext.ExtractDataLimitValueLabel), UiPath_UIAutomationNext.ExtractDataLimitValueLabel },
            { nameof(UiPath_UIAutomationNext.ExtractDataPreview), UiPath_UIAutomationNext.ExtractDataPreview },
            { nameof(UiPath_UIAutomationNext.DataScrapingWizard_PreviewDataPage_Title), UiPath_UIAutomationNext.DataScrapingWizard_PreviewDataPage_Title },
            { nameof(UiPath_UIAutomationNext.ExtractDataNextLinkLabel), UiPath_UIAutomationNext.ExtractDataNextLinkLabel },
            { nameof(UiPath_UIAutomationNext.ExtractDataNextPageEntry), UiPath_UIAutomationNext.ExtractDataNextPageEntry },
            { nameof(UiPath_UIAutomationNext.ExtractAttribute), UiPath_UIAutomationNext.ExtractAttribute },
            { nameof(UiPath_UIAutomationNext.ExtractDataSelectionStopped), UiPath_UIAutomationNext.ExtractDataSelectionStopped },
            { nameof(UiPath_UIAutomationNext.ExtractDataStopSelection), UiPath_UIAutomationNext.ExtractDataStopSelection },
            { nameof(UiPath_UIAutomationNext.ExtractDataPauseSelection), UiPath_UIAutomationNext.ExtractDataPauseSelection },
            { nameof(UiPath_UIAutomationNext.ExtractDataShowHighlights), UiPath_UIAutomationNext.ExtractDataShowHighlights },
            { nameof(UiPath_UIAutomationNext.ExtractDataEditNextLink), UiPath_UIAutomationNext.ExtractDataEditNextLink },
            { nameof(UiPath_UIAutomationNext.ExtractDataNothingSelected), UiPath_UIAutomationNext.ExtractDataNothingSelected },
            { nameof(UiPath_UIAutomationNext.ExtractDataPreviewDescription), UiPath_UIAutomationNext.ExtractDataPreviewDescription },
            { nameof(UiPath_UIAutomationNext.RecorderSaveAndExit), UiPath_UIAutomationNext.RecorderSaveAndExit },
            { nameof(UiPath_UIAutomationNext.ExtractDataNextLinkIndicating), UiPath_UIAutomationNext.ExtractDataNextLinkIndicating },
            { nameof(UiPath_UIAutomationNext.ExtractDataDuplicateColumnNames), UiPath_UIAutomationNext.ExtractDataDuplicateColumnNames },
            { nameof(UiPath_UIAutomationNext.ExtractDataConfirmTooltip), UiPath_UIAutomationNext.ExtractDataConfirmTooltip },
            { nameof(UiPath_UIAutomationNext.ExtractDataExtractSimilarTooltip), UiPath_UIAutomationNext.ExtractDataExtractSimilarTooltip },
            { nameof(UiPath_UIAutomationNext.ExtractDataDeleteTooltip), UiPath_UIAutomationNext.ExtractDataDeleteTooltip }
        }.Concat(s_selectionScreenLocalizationData).ToDictionary(a => a.Key, a => a.Value);

        /// <summary>
        /// Returns the merged table, so a caller can look up both the extract-data keys, such as
        /// "ExtractDataPreview", and every selection key, such as "Apply", in one dictionary. Like
        /// the selection getter, it returns the shared static instance without copying. Edits made
        /// through it are visible to later callers of this method but never flow back into the
        /// selection table. Edits made to the selection table after initialization never appear
        /// here.
        /// </summary>
        public IDictionary<string, string> GetExtractDataLocalizationData()
        {
            // The merged copy is taken once, during type initialization, and nothing in this class
            // rebuilds it. Its selection entries match the selection table only as long as neither
            // dictionary has been modified through the getters.
            return s_extractDataLocalizationData;
        }
    }
}
