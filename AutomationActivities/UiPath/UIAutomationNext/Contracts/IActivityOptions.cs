using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// What an activity type supports of the common target features, which the designer shows
    /// and the validation checks.
    /// </summary>
    public interface IActivityOptions
    {
        TargetRequireMode TargetMode { get; }

        /// <summary>Whether the activity takes an element as input instead of a target.</summary>
        bool IsInputElementSupported { get; }

        /// <summary>Whether the activity hands the element it acted on out.</summary>
        bool IsOutputElementSupported { get; }

        /// <summary>Whether the point the activity acts at can be moved from the target's
        /// centre.</summary>
        bool IsOffsetPointEnabled { get; }

        /// <summary>Whether the activity may stand outside an application card.</summary>
        bool IsAppCardOptional { get; }

        /// <summary>Whether the activity needs an application card even when it is given an input
        /// element.</summary>
        bool RequiresAppCardOnInputElement { get; }

        /// <summary>Whether the activity's targets can be kept in the object repository.</summary>
        bool IsObjectRepositorySupported { get; }

        /// <summary>The activity needs its application in the foreground.</summary>
        bool RequiresForeground { get; }

        /// <summary>The activity works only in an application card of a browser.</summary>
        bool IsAppCardBrowserRequired { get; }
    }
}
