/*
 * Chooses the guidance, info, add-data and column-header texts shown while the user picks data for
 * a table extraction. The choice depends on the current selection state, offline editing,
 * extraction errors, confirmed columns and whether a next link is indicated. All results are
 * written into the shared LocalizationStrings object, and change notifications are then raised so
 * the bound view refreshes.
 */
using System.Activities;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;

using Newtonsoft.Json.Linq;

using UiPath.Activities.Contracts;
using UiPath.Core;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Helpers;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ExtractData;

using System.Security.Cryptography;
using System.Windows.Controls;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;
using UiPath.UIAutomationNext.Utils;
using UiPath.UIAutomationNext.Properties;
using System.Activities.Presentation.Model;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData
{
    internal partial class BaseScrapeTableViewModel: BaseViewModel, IScrapeTableViewModel
    {

        /// <summary>
        /// Overwrites UserGuidance and InfoText on every call, so it has to run again after any
        /// flag it reads changes.
        /// </summary>
        private void UpdateStrings(DataSelectionState state)
        {
            _logger?.Debug?.Write($"UpdateStrings {state}. ExtractionContent = {ExtractionContent}");
            switch (state)
            {
                // Each active selection step maps to one fixed pair of guidance and info strings.
                case DataSelectionState.SelectFirstElement:
                    LocalizationStrings.UserGuidance = LocalizationStrings.UserGuidanceSelectFirstColumn;
                    LocalizationStrings.InfoText = Properties.UiPath_UIAutomationNext.ExtractDataSelectionSelectFirst;
                    break;
                case DataSelectionState.SelectSecondElement:
                    LocalizationStrings.UserGuidance = LocalizationStrings.UserGuidanceSelectSecondColumn;
                    LocalizationStrings.InfoText = Properties.UiPath_UIAutomationNext.ExtractDataSelectionSelectSecond;
                    break;
                case DataSelectionState.SelectNextLink:
                    LocalizationStrings.UserGuidance = LocalizationStrings.UserGuidanceSelectNextLink;
                    LocalizationStrings.InfoText = Properties.UiPath_UIAutomationNext.ExtractDataSelectionSelectNextLink;
                    break;

                // Idle and any unlisted state share this branch, where offline editing takes
                // priority over an extraction error, which takes priority over the normal idle
                // texts.
                case DataSelectionState.Idle:
                default:
                    if (IsOfflineEdit)
                    {
                        LocalizationStrings.UserGuidance = Properties.UiPath_UIAutomationNext.ExtractDataUserGuidanceOfflineEdit;
                        LocalizationStrings.InfoText = Properties.UiPath_UIAutomationNext.ExtractDataInfoTextOfflineEdit;
                    }
                    else if (IsExtractionError)
                    {
                        LocalizationStrings.UserGuidance = Properties.UiPath_UIAutomationNext.ExtractDataExtractionErrorUserGuidance;
                        // Flattens the error message to one line, strips formatting tags and
                        // collapses spacing, or uses the generic error text when there is no
                        // message.
                        LocalizationStrings.InfoText = ExtractionErrorMessage?.ToSingleLine(" ").RemoveFormattingTags().SingleSpacing() ?? Properties.UiPath_UIAutomationNext.ExtractDataExtractionErrorInfoText;
                    }
                    else
                    {
                        // The info text only depends on the next link once at least one column is
                        // confirmed.
                        LocalizationStrings.UserGuidance = IsAnyColumnConfirmed ? LocalizationStrings.UserGuidanceIdleConfirmed : LocalizationStrings.UserGuidanceIdle;
                        LocalizationStrings.InfoText = IsAnyColumnConfirmed ?
                            (IsNextLinkIndicated ? LocalizationStrings.InfoTextIdleWithNextLink : LocalizationStrings.InfoTextIdleNoNextLink)
                            : LocalizationStrings.InfoTextIdle;
                    }
                    break;
            }

            // For other extraction content, AddDataText, AddDataTooltip and ColumnsHeaderText keep
            // whatever values they already had.
            if(ExtractionContent == ExtractionContent.UiElement)
            {
                if(Entries.Count > 0)
                {
                    LocalizationStrings.AddDataText = Properties.UiPath_UIAutomationNext.ForEachAddLabel;
                    LocalizationStrings.AddDataTooltip = Properties.UiPath_UIAutomationNext.ForEachAddLabel;
                    // For example, 4 entries with a next link give 4 - 1 - 1 = 2 columns, so the
                    // plural label is used; 2 entries without a next link give 1 column and the
                    // singular label.
                    var columns = Entries.Count - 1 - (IsNextLinkIndicated ? 1 : 0);
                    LocalizationStrings.ColumnsHeaderText = string.Format(Properties.UiPath_UIAutomationNext.ForEachWizardColumnsHeader, 1, columns, columns == 1 ? Properties.UiPath_UIAutomationNext.ForEachWizardLabelSingular : Properties.UiPath_UIAutomationNext.ForEachWizardLabelPlural);
                }
                else
                {
                    LocalizationStrings.AddDataText = Properties.UiPath_UIAutomationNext.ForEachAddNewElement;
                    LocalizationStrings.AddDataTooltip = Properties.UiPath_UIAutomationNext.ForEachAddNewElementTooltip;
                    // With no entries there is no column count to show, so the header is cleared.
                    LocalizationStrings.ColumnsHeaderText = string.Empty;
                }
                
            }
            // These notifications are raised on every call, even when no text changed.
            OnPropertyChanged("UserGuidance");
            OnPropertyChanged("InfoText");
            OnPropertyChanged("AddDataText");
            OnPropertyChanged("ColumnsHeaderText");
            // Also notifies on the LocalizationStrings object itself, so bindings that go through
            // it are refreshed as well.
            OnPropertyChanged(nameof(LocalizationStrings));
        }

    }
}
