using System.Drawing;
using UiPath.Core.Activities.Anchor2.Helpers;
using Xunit;

namespace AutomationActivities.Tests.Shared
{
    public class AnchorRectangleTests
    {
        [Fact]
        public void OverlapIsMeasuredOnTheSmallerRectangle()
        {
            var big = new Rectangle(0, 0, 10, 10);
            var inside = new Rectangle(2, 2, 2, 2);
            var half = new Rectangle(5, 0, 10, 10);

            // A small rectangle inside a big one overlaps it fully, though their IoU is low.
            Assert.True(big.Overlaps(inside));
            // inside has area 4 and big has area 100, so IoU is 4 / 100 = 0.04.
            Assert.Equal(0.04, big.IntersectionOverUnion(inside), 3);
            // half overlaps big on 5 × 10 = 50, and the union is 100 + 100 - 50 = 150, so IoU is
            // 50 / 150 = 1/3. That is too little for Overlaps but meets Contains at 0.5.
            Assert.Equal(1.0 / 3, big.IntersectionOverUnion(half), 3);
            Assert.False(big.Overlaps(half));
            Assert.True(big.Contains(half, 0.5));
            Assert.Equal(0, big.IntersectionOverSmallestArea(new Rectangle(20, 20, 5, 5)));
            // Halves round down in integers: 5 / 2 = 2.
            Assert.Equal(new Point(2, 2), new Rectangle(0, 0, 5, 5).Center());
        }
    }
}
