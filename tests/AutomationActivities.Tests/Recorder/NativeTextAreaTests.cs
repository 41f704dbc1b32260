using System.Drawing;
using UiPath.UIAutomationNext.Activities.Design.Recorder;
using Xunit;

namespace AutomationActivities.Tests.Recorder
{
    public class NativeTextAreaTests
    {
        [Fact]
        public void AWordIsInAnAreaWhenAtLeastHalfOfTheSmallerOfTheTwoIsShared()
        {
            var line = new RectangleF(0, 0, 100, 10);

            Assert.True(SelectionProviderHelper.IsInArea(line, new Rectangle(10, 2, 20, 6)));
            // The word spans x 90..110 and shares 10 of its 20 width with the line; exactly half
            // still counts.
            Assert.True(SelectionProviderHelper.IsInArea(line, new Rectangle(90, 0, 20, 10)));
            // The word spans x 95..115 and shares only 5 of its 20 width.
            Assert.False(SelectionProviderHelper.IsInArea(line, new Rectangle(95, 0, 20, 10)));
            // Here the line is the smaller rectangle, and it lies wholly inside the word.
            Assert.True(SelectionProviderHelper.IsInArea(new RectangleF(47, 2, 6, 6), new Rectangle(0, 0, 200, 20)));
            // An empty rectangle has no area to share.
            Assert.False(SelectionProviderHelper.IsInArea(line, Rectangle.Empty));
        }
    }
}
