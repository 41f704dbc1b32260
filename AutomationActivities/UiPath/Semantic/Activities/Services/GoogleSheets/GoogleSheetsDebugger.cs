/*
 * Colours a detected table's header range and body range on the sheet so the detection can be
 * checked by eye. HighlightTable builds one conditional-format rule per range that is present,
 * using GetRequest, and sends them all in a single batch update through the given service. Each
 * call only adds rules and does not remove rules from earlier calls.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Sheets.v4.Data;
using UiPath.Semantic.Activities.Services.GoogleSheets.Models;
using UiPath.Semantic.Activities.Services.GoogleSheets.Services;

namespace UiPath.Semantic.Activities.Services.GoogleSheets;

internal static class GoogleSheetsDebugger
{
    public static async Task HighlightTable(IGoogleSheetsApiService sheetsService, DetectedTableInfo tableInfo)
    {
        // A null table sends nothing to the service.
        if (tableInfo == null)
        {
            return;
        }

        List<Request> requestsList = new List<Request>();

        if (tableInfo.Header != null)
        {
            requestsList.Add(GetRequest(tableInfo.SheetId, tableInfo.Header, 222, 105, 88));
        }

        if (tableInfo.Table != null)
        {
            requestsList.Add(GetRequest(tableInfo.SheetId, tableInfo.Table, 99, 211, 128));
        }

        // Both rules go in one batch, so the header and the body are added by a single API call.
        await sheetsService.UpdateSheetAsync(new BatchUpdateSpreadsheetRequest() {Requests = requestsList}, CancellationToken.None);
    }

    /// <summary>
    /// Channels come in as 0–255 and are divided by 256 to fit the Sheets API's 0–1 scale; for
    /// example, 222 becomes about 0.867 and 99 about 0.387.
    /// </summary>
    private static Request GetRequest(int sheetId, CellRange range, int red, int green, int blue)
    {
        return new Request()
        {
            AddConditionalFormatRule = new AddConditionalFormatRuleRequest()
            {
                Rule = new ConditionalFormatRule()
                {
                    Ranges = new List<GridRange>()
                    {
                        new GridRange()
                        {
                            // The Sheets API reads these indices as zero-based, with the end
                            // indices exclusive.
                            SheetId = sheetId,
                            StartColumnIndex = range.Start.Column,
                            StartRowIndex = range.Start.Row,
                            EndColumnIndex = range.Stop.Column,
                            EndRowIndex = range.Stop.Row
                        }
                    },
                    BooleanRule = new BooleanRule()
                    {
                        Condition = new BooleanCondition()
                        {
                            Type = "CUSTOM_FORMULA",
                            Values = new List<ConditionValue>()
                            {
                                new ConditionValue()
                                {
                                    // A custom formula of "+1" evaluates to a nonzero number, so
                                    // the condition holds in every cell and the whole range gets
                                    // the colour.
                                    UserEnteredValue = "+1"
                                }

                            }
                        },
                        Format = new CellFormat()
                        {
                            BackgroundColor = new Color()
                            {
                                Red = red / 256.0f,
                                Green = green / 256.0f,
                                Blue = blue / 256.0f
                            }
                        }
                    }
                }
            }
        };
    }
}
