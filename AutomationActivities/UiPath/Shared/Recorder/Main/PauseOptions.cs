using System;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.Shared.Recorder.Main
{
    /// <summary>
    /// How a selection pauses: for a while or until resumed, and whether its helper and editor are
    /// hidden meanwhile.
    /// </summary>
    internal class PauseOptions : IPauseOptions
    {
        public bool IsTimerBased { get; set; }

        public TimeSpan PauseDuration { get; set; }

        public bool HideSelectionHelper { get; set; }

        public bool HideSelectionEditor { get; set; }

        /// <summary>A pause that ends by itself after the duration; the helper and editor stay shown.</summary>
        public static PauseOptions WithTimer(TimeSpan duration) => new PauseOptions { IsTimerBased = true, PauseDuration = duration };
    }
}
