/*
 * Builds the wizard's dynamic bag of display texts and automation IDs, choosing the UI-element
 * (ForEach) set or the extract-data set from ExtractionContent. InitializeStrings reads
 * ExtractionContent once, so that value must be set before the call, and later changes to it do
 * not update the strings. The method fills LocalizationStrings, which the rest of the view model
 * shares, with fixed variants (idle, confirmed, with or without next link) and seeds the current
 * UserGuidance and InfoText from the idle ones.
 */
using System.Dynamic;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData
{
    internal partial class BaseScrapeTableViewModel : BaseViewModel, IScrapeTableViewModel
    {
        /// <summary>
        /// Every member is chosen by a single flag, so all texts and IDs come from the same mode;
        /// the exceptions are the two guidance texts that get the extract-data string in both
        /// modes, and ColumnsHeaderText, which is empty in both.
        /// </summary>
        private void InitializeStrings()
        {
            var isExtractContentUIElement = ExtractionContent == ExtractionContent.UiElement;
            // A new ExpandoObject replaces any earlier one, dropping members added to it before.
            // Members are created on first assignment, so a misspelled name here creates a
            // separate member instead of causing a compile error.
            LocalizationStrings = new ExpandoObject();
            LocalizationStrings.Title = isExtractContentUIElement
                ? UiPath_UIAutomationNext.ForEachWizardTitle
                : UiPath_UIAutomationNext.ExtractDataWizardTitle;
            LocalizationStrings.AddDataAutomationId = isExtractContentUIElement
                ? "ForEachAddColumn"
                : "ExtractDataAddColumn";
            LocalizationStrings.AddDataText = isExtractContentUIElement
                ? UiPath_UIAutomationNext.ForEachAddNewElement
                : UiPath_UIAutomationNext.ExtractDataAddNewElement;
            LocalizationStrings.AddDataTooltip = isExtractContentUIElement
                ? UiPath_UIAutomationNext.ForEachAddNewElementTooltip
                : UiPath_UIAutomationNext.ExtractDataAddNewElementTooltip;
            LocalizationStrings.NextButtonText = isExtractContentUIElement
                ? UiPath_UIAutomationNext.ForEachNextLinkText
                : UiPath_UIAutomationNext.ExtractDataAddNextLink;
            LocalizationStrings.StopSelectionTooltip = isExtractContentUIElement
                ? UiPath_UIAutomationNext.ForEachStopElementSelectionTooltip
                : UiPath_UIAutomationNext.ExtractDataStopElementSelectionTooltip;
            LocalizationStrings.InfoHeaderAutomationId = isExtractContentUIElement
                ? "ForEachInfoHeader"
                : "ExtractDataInfoHeader";
            LocalizationStrings.UserGuidanceIdle = isExtractContentUIElement
                ? UiPath_UIAutomationNext.ForEachUserGuidanceIdle
                : UiPath_UIAutomationNext.ExtractDataUserGuidanceIdle;
            // In UiElement mode the idle and confirmed guidance are the same string, so moving
            // between those states shows no visible change.
            LocalizationStrings.UserGuidanceIdleConfirmed = isExtractContentUIElement
                ? UiPath_UIAutomationNext.ForEachUserGuidanceIdle
                : UiPath_UIAutomationNext.ExtractDataUserGuidanceIdleConfirmed;
            LocalizationStrings.UserGuidanceSelectFirstColumn = isExtractContentUIElement
                ? UiPath_UIAutomationNext.ForEachUserGuidanceSelectFirstColumn
                : UiPath_UIAutomationNext.ExtractDataUserGuidanceSelectFirstColumn;
            // Assigned without the mode check, so the member exists in both modes.
            LocalizationStrings.UserGuidanceSelectSecondColumn =
                UiPath_UIAutomationNext.ExtractDataUserGuidanceSelectSecondColumn; //only used in ExtractData
            LocalizationStrings.UserGuidanceSelectNextLink =
                UiPath_UIAutomationNext.ExtractDataUserGuidanceSelectNextLink; //only used in ExtractData
            // The current guidance starts as the idle text. Assignment copies the string
            // reference, so a later reassignment of UserGuidanceIdle does not change UserGuidance.
            LocalizationStrings.UserGuidance                                               = LocalizationStrings.UserGuidanceIdle;
            LocalizationStrings.InfoTextAutomationId = isExtractContentUIElement
                ? "ForEachInfoText"
                : "ExtractDataInfoText";
            LocalizationStrings.InfoTextIdle = isExtractContentUIElement
                ? UiPath_UIAutomationNext.ForEachSelectionIdle
                : UiPath_UIAutomationNext.ExtractDataSelectionIdle;
            // In UiElement mode all three idle variants (plain, no next link, with next link)
            // resolve to ForEachSelectionIdle.
            LocalizationStrings.InfoTextIdleNoNextLink = isExtractContentUIElement
                ? UiPath_UIAutomationNext.ForEachSelectionIdle
                : UiPath_UIAutomationNext
                    .ExtractDataSelectionIdleNoNextLink; //this message is only present in ExtractDataWizard
            LocalizationStrings.InfoTextIdleWithNextLink = isExtractContentUIElement
                ? UiPath_UIAutomationNext.ForEachSelectionIdle
                : UiPath_UIAutomationNext
                    .ExtractDataSelectionIdleWithNextLink; //this message is only present in ExtractDataWizard
            // The current info text starts as the plain idle variant, not the next-link ones. As
            // with UserGuidance, it is a separate member and must be reassigned to change.
            LocalizationStrings.InfoText                                 = LocalizationStrings.InfoTextIdle;
            LocalizationStrings.ElementsCollectionHeaderText = isExtractContentUIElement
                ? UiPath_UIAutomationNext.ForEachListHeader
                : UiPath_UIAutomationNext.ExtractDataListHeader;
            LocalizationStrings.LimitExtractionText = isExtractContentUIElement
                ? UiPath_UIAutomationNext.ForEachLimitLabel
                : UiPath_UIAutomationNext.ExtractDataLimitLabel;
            LocalizationStrings.EmptyColumnsText = isExtractContentUIElement
                ? UiPath_UIAutomationNext.ForEachEmptyColumns
                : UiPath_UIAutomationNext.ExtractDataEmptyColumns;
            // Starts empty in both modes.
            LocalizationStrings.ColumnsHeaderText = string.Empty;
            LocalizationStrings.ConfirmationDialogMessage = isExtractContentUIElement
                ? UiPath_UIAutomationNext.ForEachConfirmationDialogMessage
                : UiPath_UIAutomationNext.ExtractDataConfirmationDialogMessage;
        }
    }
}
