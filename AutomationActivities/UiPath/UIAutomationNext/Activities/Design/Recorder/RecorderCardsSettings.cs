/*
 * Static layout sizes and one shared accent brush for recorder cards; the brush is built and
 * frozen once in the static constructor.
 */
using System.Windows.Media;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal class RecorderCardsSettings
    {
        private static readonly SolidColorBrush s_accentBrush;


        static RecorderCardsSettings()
        {
            s_accentBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF5E24"));
            AccentColor = s_accentBrush;
            // AccentColor holds the same instance, so it is frozen too.
            s_accentBrush.Freeze();
        }

        public static int AplicationCardWidth => 400;

        /// <summary>
        /// Derived from ActivityCardWidth: 330 - 130 = 200.
        /// </summary>
        public static int AplicationCardTitleMaxWidth => ActivityCardWidth - 130;

        public static int ActivityCardWidth => 330;

        public static int ActivityScreenshotHeight => 65;

        public static int ElementActionExpressionWidth => 250;

        public static SolidColorBrush AccentColor { get; }
    }
}
