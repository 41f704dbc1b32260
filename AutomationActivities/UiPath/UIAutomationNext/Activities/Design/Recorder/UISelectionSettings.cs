/*
 * Holds one process-wide selection pause duration, which starts at 5 and stays within 1 through 9.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal static class UISelectionSettings
    {
        private const int DefaultPauseDuration = 5;
        private const int MinimumPauseDuration = 1;
        private const int MaximumPauseDuration = 9;

        public static int PauseDuration
        {
            get => s_pauseDuration;
            set
            {
                // Out-of-range values are ignored rather than clamped, so setting 12 keeps the
                // previous value, such as 5.
                if (value >= MinimumPauseDuration && value <= MaximumPauseDuration)
                {
                    s_pauseDuration = value;
                }
            }
        }

        private static int s_pauseDuration = DefaultPauseDuration;
    }
}
