/*
 * Gathers per-run telemetry into plain objects that Newtonsoft.Json serializes, with JsonIgnore
 * keeping identifiers, timers and the runtime context out of the output. ActivityDataCollection is
 * the root for one activity run and holds the target, verify, screenshot and target-search
 * records. Its timing comes from one shared Stopwatch: ActivityDataCollectionScope starts it when
 * a section begins and stops it on Dispose. Time spent in configured delays is added to Delays, so
 * Duration reports work time only. The static factories copy runtime settings into snapshots whose
 * init-only values stay fixed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Models
{
    class ActivityDataCollection
    {
        /// <summary>
        /// Kept in memory to identify the run but left out of the JSON.
        /// </summary>
        [JsonIgnore]
        public string ActivityInstanceId { get; init; }
        public string ActivityType { get; init; }
        /// <summary>
        /// Computed when read, not stored: a stopwatch at 1500 ms with 200 ms of Delays reports
        /// 1300.
        /// </summary>
        public long Duration => StopWatch.ElapsedMilliseconds - Delays;
        /// <summary>
        /// ActivityDataCollectionScope.Dispose adds the capped time of each delay section here.
        /// </summary>
        public long Delays { get; set; }
        public int DelayBefore { get; set; }
        public int DelayAfter { get; set; }
        public int Timeout { get; set; }
        public bool ContinueOnError { get; set; }
        public bool IsScopeless { get; set; }
        public bool IsCanceled { get; set; }
        public IActivityData ExecuteData { get; set; }
        public VerifyDataCollection VerifyOptions { get; set; }
        public TelemetryException Exception { get; set; }
        public ScreenshotDataCollection AfterExecuteScreenshot { get; set; }
        public TargetDataCollection Target { get; set; }
        public string ScopeIdentifier { get; set; }
        public TargetDataCollection SecondaryTarget { get; set; }
        public string SecondaryScopeIdentifier { get; set; }
        /// <summary>
        /// Get-only and created empty, so records are appended to it rather than the list being
        /// replaced.
        /// </summary>
        public List<FindTargetDataCollection> TargetSearch { get; } = new List<FindTargetDataCollection>();
        public bool IsInputElementSet { get; set; }
        [JsonIgnore]
        public Stopwatch StopWatch { get; } = new Stopwatch();
        [JsonIgnore]
        public IRuntimeDataCollectionContext RuntimeContext { get; set; }
    }

    class TargetAppDataCollection
    {
        public string Id { get; init; }
        public string Reference { get; init; }
        public string Selector { get; init; }
        public string Arguments { get; init; }
        public string FilePath { get; init; }
        public string URL { get; init; }
        public NAppOpenMode Open { get; init; }
        public NAppCloseMode Close { get; init; }
        public NInteractionMode InputMode { get; init; }
        public NWindowResize Resize { get; init; }
        public NAppAttachMode Attach { get; init; }
        public NBrowserFlags BrowserFlags { get; init; }
        public bool DownloadWebDriver { get; init; }
        public bool IsExactTitle { get; init; }
        public bool IsCloseEnabled { get; init; }
        public BrowserUserDataFolderMode? UserDataFolderMode { get; init; }
        public string UserDataFolderPath { get; init; }
        public bool ContinueOnError { get; init; }
        public int Timeout { get; init; }
        public ScreenshotDataCollection Screenshot { get; set; }
        public IActivityData CustomData { get; set; }
        public long Duration { get; set; }

        /// <summary>
        /// Identifier and IsCloseEnabled come from the card's runtime data and every other setting
        /// from its TargetApplication. Screenshot and Duration are left unset for later assignment.
        /// </summary>
        public static TargetAppDataCollection FromRuntimeData(IApplicationCardRuntimeData runtimeData)
        {
            var target = runtimeData.TargetApplication;
            return new()
            {
                Arguments = target.Arguments,
                Attach = target.AttachMode,
                BrowserFlags = target.BrowserFlags,
                Close = target.CloseMode,
                ContinueOnError = target.ContinueOnError,
                FilePath = target.FilePath,
                Id = runtimeData.Identifier,
                Selector = target.Selector,
                InputMode = target.InteractionMode,
                IsExactTitle = target.IsExactTitleEnabled,
                IsCloseEnabled = runtimeData.IsCloseEnabled,
                Open = target.OpenMode,
                Reference = target.Reference,
                Timeout = target.Timeout,
                Resize = target.ResizeMode,
                URL = target.Url,
                UserDataFolderMode = target.FolderMode,
                UserDataFolderPath = target.FolderPath,
                DownloadWebDriver = target.DownloadWebDriver,
                CustomData = target.CustomData
            };
        }
    }

    class VerifyDataCollection
    {
        public TargetDataCollection Target { get; init; }
        public NVerifyMode Mode { get; init; }
        public int DelayBefore { get; init; }
        public int Timeout { get; init; }
        public bool IsAutoAvailable { get; init; }
        public bool IsRetryEnabled { get; init; }
        public bool IsLooseTarget { get; init; }
        public string ExpectedText { get; init; }
        public string DisplayName { get; init; }

        /// <summary>
        /// A null context yields null, so the result can be assigned to VerifyOptions without a
        /// check.
        /// </summary>
        public static VerifyDataCollection From(IVerifyExecutionRuntimeContext context)
        {
            if (context is null)
            {
                return null;
            }
            return new()
            {
                Target = TargetDataCollection.FromTargetAnchorable(context.Target),
                Mode = context.Mode,
                DelayBefore = context.DelayBefore,
                Timeout = context.Timeout,
                IsAutoAvailable = context.IsAutoAvailable,
                IsRetryEnabled = context.IsRetryEnabled,
                ExpectedText = context.ExpectedText,
                IsLooseTarget = context.IsLooseTarget,
                DisplayName = context.DisplayName
            };
        }
    }

    class FindTargetDataCollection
    {
        public Guid TargetId { get; set; }
        /// <summary>
        /// Start is stamped in UTC when the record is created, so End must also be a UTC time for
        /// Duration to be right.
        /// </summary>
        [JsonIgnore]
        public DateTime Start { get; } = DateTime.UtcNow;
        [JsonIgnore]
        public DateTime End { get; set; }
        /// <summary>
        /// Zero when IsInputUiElement is set. Otherwise it gives whole milliseconds from Start to
        /// End, so 2.7 ms truncates to 2.
        /// </summary>
        public int Duration => IsInputUiElement ? 0 : (int)(End - Start).TotalMilliseconds;
        public ScreenshotDataCollection StartScreenshot { get; set; }
        public ScreenshotDataCollection EndScreenshot { get; set; }
        public bool FoundButNoVisible { get; set; }
        public string SearchSteps { get; set; }
        public bool IsInputUiElement { get; set; }
    }

    class ScreenshotDataCollection
    {
        public string FileName { get; set; }
        public Rectangle ScreenArea { get; set; }
        public Rectangle? TargetArea { get; set; }
        public bool UsePrimaryScreen { get; set; }
        public bool IsBrowserBlockedByDialog { get; set; }
    }

    /// <summary>
    /// Times one section of an activity against the shared stopwatch. Wrap it in a using block so
    /// that Dispose closes the section.
    /// </summary>
    class ActivityDataCollectionScope : IDisposable
    {
        private readonly ActivityDataCollection _data;
        private readonly long _initialElapsed;
        private readonly bool _useDelayBefore;
        private readonly bool _useDelayAfter;
        /// <summary>
        /// Cleared only when a verify scope joins a stopwatch that is already running. A scope that
        /// does not own the stopwatch neither stops it nor counts delays.
        /// </summary>
        private readonly bool _ownsStopWatch = true;

        /// <summary>
        /// With verify, a scope opened while the stopwatch already runs leaves it to the section
        /// that started it, so that section's time is neither counted twice nor cut short. With
        /// updateDynamicData, the values that the activity may change while it runs are read again
        /// from its runtime context.
        /// </summary>
        public ActivityDataCollectionScope(ActivityDataCollection data, bool useDelayBefore = false, bool useDelayAfter = false, bool verify = false, bool updateDynamicData = false)
        {
            _data = data;
            _useDelayBefore = useDelayBefore;
            _useDelayAfter = useDelayAfter;
            // Snapshot taken so that Elapsed covers only this section.
            _initialElapsed = data.StopWatch.ElapsedMilliseconds;
            if (verify && data.StopWatch.IsRunning)
            {
                _ownsStopWatch = false;
            }
            // Has no effect when the stopwatch already runs. Without verify, the new scope still
            // owns the stopwatch and stops it on Dispose, which also ends the timing of any
            // enclosing section.
            data.StopWatch.Start();

            // Nothing is refreshed when no runtime context is attached.
            if (updateDynamicData && data.RuntimeContext is not null)
            {
                data.DelayBefore = data.RuntimeContext.DelayBefore;
                data.DelayAfter = data.RuntimeContext.DelayAfter;
                data.Timeout = data.RuntimeContext.Timeout;
                data.ContinueOnError = data.RuntimeContext.ContinueOnError;
            }
        }

        /// <summary>
        /// Example: a stopwatch at 1000 ms on entry and 1350 ms now gives 350.
        /// </summary>
        public int Elapsed => (int)(_data.StopWatch.ElapsedMilliseconds - _initialElapsed);

        public void Dispose()
        {
            if (!_ownsStopWatch)
            {
                return;
            }
            _data.StopWatch.Stop();
            if (_useDelayBefore || _useDelayAfter)
            {
                // The counted delay is capped at the configured one, and DelayBefore wins when
                // both flags are set. With DelayBefore 300, a 450 ms section adds 300 and a 200 ms
                // section adds 200.
                var delay = _useDelayBefore ? Math.Min(Elapsed, _data.RuntimeContext.DelayBefore) : Math.Min(Elapsed, _data.RuntimeContext.DelayAfter);
                // A zero or negative result leaves Delays unchanged.
                if (delay > 0)
                {
                    _data.Delays += delay;
                }
            }
        }
    }
}
