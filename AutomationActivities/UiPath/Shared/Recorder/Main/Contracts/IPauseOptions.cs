/*
 * Read-only pause settings: whether the pause is timer based, its duration, and which selection
 * windows to hide.
 */
using System;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal interface IPauseOptions
    {
        bool IsTimerBased { get; }

        TimeSpan PauseDuration { get; }

        bool HideSelectionHelper { get; }

        bool HideSelectionEditor { get; }
    }
}
