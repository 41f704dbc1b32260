using System;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Represents the progress of the search for an assertion.
    /// </summary>
    internal class SearchProgress
    {
        /// <summary>
        /// Instantiates a new <see cref="SearchProgress"/>.
        /// </summary>
        /// <param name="message">The details on the progress.</param>
        /// <param name="isTakingScreenshot">Whether a screenshot is being taken on the current attempt.</param>
        public SearchProgress(String message = null, Boolean isTakingScreenshot = false)
        {
            // Both arguments are optional, so a bare SearchProgress has a null Message and reports
            // no screenshot in progress.
            Message = message;
            IsTakingScreenshot = isTakingScreenshot;
        }

        /// <summary>
        /// Details on the search's progress.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// Whether a screenshot is being taken on the current attempt.
        /// </summary>
        public bool IsTakingScreenshot { get; }
    }
}
