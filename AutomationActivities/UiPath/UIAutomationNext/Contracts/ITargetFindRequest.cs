using System;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// What a runtime target search is asked for: the target, the time it may take, in
    /// milliseconds, and how the search reports its progress.
    /// </summary>
    internal interface ITargetFindRequest
    {
        ITarget Target { get; set; }

        int Timeout { get; set; }

        Func<SearchProgress, Task> ReportProgressAsync { get; set; }

        bool IsAnchorSearchRequired { get; set; }

        bool IsApplicationInForeground { get; set; }

        bool EnableMinimizedWindows { get; set; }

        IApplicationCardRuntimeData ApplicationRuntimeData { get; set; }

        ILogger Logger { get; set; }

        /// <summary>The primary search step is retried until the timeout before the others are tried.</summary>
        bool WaitPrimaryUntilTimeout { get; set; }

        /// <summary>A failed search logs the elements that came closest to the selector.</summary>
        bool LogSelectorClosestMatches { get; set; }

        Enums.RuntimeLogLevel LogSearchPerformance { get; set; }

        /// <summary>How a cached search result of the application may be reused; null for the usual way.</summary>
        Enums.CacheMatchingMode? EnforcedCachingMode { get; set; }

        /// <summary>How the fuzzy selector step relaxes the selector; null for the target's own settings.</summary>
        Models.FuzzyOptions FuzzyOptions { get; set; }

        Enums.TextMatchingStrategy TextMatchingStrategy { get; set; }

        /// <summary>How long a browser page may take to load before the search; null for no wait.</summary>
        int? BrowserPageLoadTimeout { get; set; }
    }
}
