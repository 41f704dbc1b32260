/*
 * Counts Google Sheets API calls in buckets of about one minute each. Each *Called method locks
 * the shared list, makes sure a current bucket exists, then increments its counter.
 * EnsureCurrentEntry opens a new bucket when there is none yet or the current one started more
 * than a minute ago, and rounds its start down to the whole minute.
 */
using System;
using System.Collections.Generic;

namespace UiPath.Semantic.Activities.Services.GoogleSheets;

internal record GoogleSheetsExecutionStatsData
{
    /// <summary>
    /// Uses local time, taken when the record is created.
    /// </summary>
    public DateTime Start = DateTime.Now;
    public int UpdateSpreadsheetRequests;
    public int UpdateValuesRequests;
    public int GetDataRequests;
}

internal static class GoogleSheetsExecutionStats
{
    public static List<GoogleSheetsExecutionStatsData> ExecutionStats = new();

    private static GoogleSheetsExecutionStatsData s_currentData;

    public static void GetDataCalled()
    {
        // Locking on the list also guards s_currentData, so a new bucket is created and counted in
        // one step.
        lock (ExecutionStats)
        {
            EnsureCurrentEntry();
            s_currentData.GetDataRequests++;
        }
    }

    public static void UpdateValuesCalled()
    {
        lock (ExecutionStats)
        {
            EnsureCurrentEntry();
            s_currentData.UpdateValuesRequests++;
        }
    }

    public static void UpdateSpreadsheetCalled()
    {
        lock (ExecutionStats)
        {
            EnsureCurrentEntry();
            s_currentData.UpdateSpreadsheetRequests++;
        }
    }

    private static void EnsureCurrentEntry()
    {
        DateTime now = DateTime.Now;
        if ((s_currentData == null) || ((now - s_currentData.Start).TotalMinutes > 1))
        {
            s_currentData = new GoogleSheetsExecutionStatsData();
            // Only whole seconds are removed and milliseconds stay. For a first call at 10:15:42,
            // Start is 10:15:00. A call at 10:15:59 is 59 s later and joins that bucket; a call at
            // 10:16:01 is 61 s later and starts a new one.
            s_currentData.Start = s_currentData.Start.AddSeconds(-s_currentData.Start.Second);
            ExecutionStats.Add(s_currentData);
        }
    }
}
