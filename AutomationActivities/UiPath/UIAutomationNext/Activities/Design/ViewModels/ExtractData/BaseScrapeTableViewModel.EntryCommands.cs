/*
 * Keeps a table-scraping view model consistent when extraction entries (data columns and the
 * next-page link) are removed or replaced. It updates source columns, the preview table,
 * highlights and the selection state together. DeleteEntry is the central path: it flags or
 * removes a column depending on the extraction type. Then it either resets everything when no live
 * column is left, refreshes or empties the preview, or drops the next-link entry. SetNextLink and
 * SetNextLinkEnabled go through DeleteEntry to replace or remove an existing link, and
 * SetSelectedEntry forwards real selection changes to SelectedModelChanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;

internal partial class BaseScrapeTableViewModel : BaseViewModel, IScrapeTableViewModel
{
    #region Handling commands and events

    /// <summary>
    /// Deletes an entry from the available data entries.
    /// </summary>
    /// <param name="extractDataEntry">Current value of the items is of type {<see cref="DataEntry"/> }.</param>
    internal async Task DeleteEntry(object extractDataEntry)
    {
        _logger.Debug?.Write($"DeleteEntry {extractDataEntry}");

        if (extractDataEntry is DataEntry dataEntry)
        {
            if (dataEntry is DataColumn dataColumn)
            {
                // Structured and Full extraction only flag the column as deleted; the
                // StructuredPlus branch removes its attribute, source column and preview entry.
                if (ExtractionType is ExtractType.Structured or ExtractType.Full)
                {
                    dataColumn.IsDeleted = true;
                }
                else if (ExtractionType is ExtractType.StructuredPlus)
                {
                    // remove attributes
                    string attrReference = dataColumn.ReferenceName;

                    // The first source column owning an attribute with the same reference name is
                    // edited; if none matches, the entry is still removed from Entries below.
                    var sourceColumn = SourceColumns.FirstOrDefault(sc => sc.Attributes.Any(c => c.ReferenceName == attrReference));
                    if (sourceColumn != null)
                    {
                        sourceColumn.Attributes.RemoveWhere(a => a.ReferenceName == attrReference);
                        if (!sourceColumn.Attributes.Any())
                        {
                            // remove column if it doesn't contain any attribute
                            SourceColumns.Remove(sourceColumn);
                        }
                        else
                        {
                            // recalculate metadata based on remaining attributes
                            ReloadColumnMetadata(sourceColumn);
                        }
                    }

                    // remove from preview table
                    Entries.Remove(dataEntry);

                    // The close attempt always runs first. The in-progress column is discarded and
                    // selection restarts only if the options could not be closed and that column
                    // holds the deleted attribute.
                    if (!await TryForceCloseSelectAttributeOptionsAsync()
                        && _currentSourceColumn?.Attributes.Any(a => a.ReferenceName == attrReference) == true)
                    {
                        _currentSourceColumn = new DataSourceColumn();
                        await SelectionProvider.ClearAsync();
                        SelectionState = DataSelectionState.SelectFirstElement;
                    }
                }
            }

            // A column list that is empty or holds only flagged columns counts as nothing left to
            // extract, so the whole extraction is reset. The state is read before ResetEntries. A
            // pending SelectSecondElement falls back to SelectFirstElement, and any other state is
            // restored as it was.
            if (!ColumnsDefinition.Any() || ColumnsDefinition.All(cd => cd.IsDeleted))
            {
                IsNextLinkEnabled = false;
                SourceColumns.Clear();
                await RemoveHighlights(Table);
                await SelectionProvider.ClearAsync();
                var state = SelectionState;
                ResetEntries();
                SelectionState = state == DataSelectionState.SelectSecondElement ? DataSelectionState.SelectFirstElement : state;
                if (SelectionState == DataSelectionState.SelectNextLink)
                {
                    await SelectionProvider.StopSelection();
                }
            }
            else if (dataEntry is DataColumn)
            {
                // If the table is still reachable, StructuredPlus re-extracts and refreshes the
                // selected entry's details; otherwise the preview is emptied. Column statistics
                // are recomputed in both cases.
                if (await IsTableAlive())
                {
                    if (ExtractionType == ExtractType.StructuredPlus)
                    {
                        await StructuredExtractTableData();
                        await SelectedModelChanged(null, SelectedEntry);
                    }
                }
                else
                {
                    if (ExtractionType == ExtractType.StructuredPlus)
                    {
                        CleanupMetadata();
                    }
                    DataPreview.LoadData(string.Empty);
                }
                DataPreview.UpdateColumnStatistics();
            }
            else if (dataEntry is DataNextLink)
            {
                _logger.Debug?.Write($"dataEntry is DataNextLink");
                // The field is written and the notification raised by hand instead of assigning
                // IsNextLinkEnabled.
                _isNextLinkEnabled = false;
                OnPropertyChanged(nameof(IsNextLinkEnabled));
                Entries.Remove(dataEntry);
                InteractionMode = null;
            }

            // Runs for every kind of DataEntry, after whichever branch above was taken.
            UpdateStrings(SelectionState);
            RefreshCommands();
        }
    }

    private async Task SetNextLink(DataNextLink nextLink)
    {
        _logger.Debug?.Write($"SetNextLink {nextLink?.Target?.FriendlyName}");

        // Only one next link is kept: any existing link goes through the full DeleteEntry path
        // before the new one is added.
        var existing = DataNextLinkEntry;
        if (existing != null)
        {
            await DeleteEntry(existing);
        }
        Entries.Add(nextLink);
        _isNextLinkEnabled = true;
        InteractionMode = SelectionProvider.InteractionMode;
    }

    private async Task SetNextLinkEnabled(bool value)
    {
        _logger.Debug?.Write($"SetNextLinkEnabled {value}");

        if (SetIfChanged(value, ref _isNextLinkEnabled, nameof(IsNextLinkEnabled)))
        {
            _logger.Debug?.Write($"{nameof(_isNextLinkEnabled)} {_isNextLinkEnabled}");
            _logger.Debug?.Write($"{nameof(IsNextLinkIndicated)} {IsNextLinkIndicated}");

            // Acts only on a real change: enabling adds a link entry if none is shown, and
            // disabling deletes the shown one.
            if (_isNextLinkEnabled && !IsNextLinkIndicated)
            {
                await AddNextLinkEntry();
            }
            else if (!_isNextLinkEnabled && IsNextLinkIndicated)
            {
                await DeleteEntry(DataNextLinkEntry);
            }
        }
    }

    private async Task SetSelectedEntry(DataEntry value)
    {
        // Read before SetIfChanged overwrites the field, so the handler receives both old and new
        // entries.
        var oldEntry = _selectedEntry;
        if (SetIfChanged(value, ref _selectedEntry, nameof(SelectedEntry)))
        {
            await SelectedModelChanged(oldEntry, value);
        }
    }
    #endregion

    private async Task HighlightColumnsAsync(IEnumerable<IDataSourceColumn> columns)
    {
        // Result highlights depend on visibility, but the selection highlight is always refreshed,
        // with a null name when there is no current column or attribute.
        if (IsHighlightVisible)
        {
            foreach (var column in columns)
            {
                await _dataExtractionService.HighlightResultsAsync(Table, column.GetAttributes().FirstOrDefault()?.Name);
            }
        }

        await _dataExtractionService.HighlightSelectionAsync(Table, _currentSourceColumn?.Attributes.FirstOrDefault()?.Name);
    }
}
