using System;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Parameters for finding a target at runtime.
    /// </summary>
    internal class TargetFindRequest : ITargetFindRequest
    {
        public ITarget Target { get; set; }

        public int Timeout { get; set; }

        /// <summary>
        /// Defaults to a no-op callback so progress can be reported without a null check.
        /// </summary>
        public Func<SearchProgress, Task> ReportProgressAsync { get; set; } = _ => Task.CompletedTask;

        public bool IsAnchorSearchRequired { get; set; }

        public bool IsApplicationInForeground { get; set; }

        public bool EnableMinimizedWindows { get; set; }

        public IApplicationCardRuntimeData ApplicationRuntimeData { get; set; }

        public UiPath.UIAutomationNext.Logger.ILogger Logger { get; set; }

        /// <summary>The primary search step is retried until the timeout before the others are tried.</summary>
        public bool WaitPrimaryUntilTimeout { get; set; }

        /// <summary>A failed search logs the elements that came closest to the selector.</summary>
        public bool LogSelectorClosestMatches { get; set; }

        public Enums.RuntimeLogLevel LogSearchPerformance { get; set; }

        /// <summary>How a cached search result of the application may be reused; null for the usual way.</summary>
        public Enums.CacheMatchingMode? EnforcedCachingMode { get; set; }

        /// <summary>How the fuzzy selector step relaxes the selector; null for the target's own settings.</summary>
        public Models.FuzzyOptions FuzzyOptions { get; set; }

        public Enums.TextMatchingStrategy TextMatchingStrategy { get; set; }

        public int? BrowserPageLoadTimeout { get; set; }
    }
}
