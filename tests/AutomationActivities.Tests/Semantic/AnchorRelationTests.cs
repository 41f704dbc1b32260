using System.Drawing;
using System.Linq;
using UiPath.Shared.Anchor2;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    /// <summary>
    /// How a target stands to its anchor, as the DOM readers judge labels, date fields, toolbars
    /// and groups by it, and the search that finds a recorded target again by its anchor.
    /// </summary>
    public class AnchorRelationTests
    {
        private static readonly IRelationOptions s_all = new RelationOptions();

        [Fact]
        public void TheSideOfAnAnchorIsReadFromWhereTheTargetLiesToIt()
        {
            var input = new Rectangle(120, 8, 200, 30);

            var labelOnLeft = ElementRelationData.Create(s_all, input, new Rectangle(10, 14, 90, 18));
            var labelAbove = ElementRelationData.Create(s_all, input, new Rectangle(120, -20, 80, 18));
            var labelBelow = ElementRelationData.Create(s_all, input, new Rectangle(120, 45, 80, 18));
            var diagonal = ElementRelationData.Create(s_all, input, new Rectangle(400, 200, 80, 18));

            Assert.Equal(RelationAlignmentType.AnchorOnLeft, labelOnLeft.AlignmentType);
            Assert.Equal(RelationAlignmentType.Right, labelOnLeft.AlignmentType);
            Assert.True(labelOnLeft.HorizontallyAligned);
            Assert.Equal(20, labelOnLeft.Distance);
            Assert.Equal(RelationAlignmentType.AnchorOnTop, labelAbove.AlignmentType);
            Assert.Equal(RelationAlignmentType.AnchorOnBottom, labelBelow.AnchorTargetAlignmentType);
            Assert.Equal(RelationAlignmentType.Undefined, diagonal.AlignmentType);
        }

        [Fact]
        public void FieldsOfOneLineAreMultilineUnlessOnlyLocationAndSizeCount()
        {
            var day = new Rectangle(10, 10, 40, 30);
            var month = new Rectangle(60, 10, 40, 30);

            Assert.Equal(RelationAlignmentType.Multiline, ElementRelationData.Create(s_all, month, day).AlignmentType);
            var locationAndSize = new RelationOptions { Factors = PositionFactors.Location | PositionFactors.Size };
            Assert.Equal(RelationAlignmentType.Right, ElementRelationData.Create(locationAndSize, month, day).AlignmentType);
        }

        [Fact]
        public void OverlappingAreasHaveNoSideButTellWhichHoldsTheOther()
        {
            var dropdown = new Rectangle(0, 0, 200, 30);
            var groupText = new Rectangle(10, 5, 50, 20);

            var included = ElementRelationData.Create(s_all, dropdown, groupText);
            var reverse = ElementRelationData.Create(s_all, groupText, dropdown);

            Assert.Equal(RelationOverlapType.Included, included.OverlapType);
            Assert.Equal(RelationAlignmentType.Undefined, included.AlignmentType);
            Assert.Equal(RelationAlignmentType.Reverse, reverse.AlignmentType);
        }

        [Fact]
        public void TheSearchFindsTheTargetWhoseAnchorStandsWhereItWasRecorded()
        {
            var target = new TargetInfo(new Rectangle(120, 10, 200, 30));
            target.AddMatch(new Rectangle(120, 110, 200, 30));
            target.AddMatch(new Rectangle(120, 60, 200, 30));
            var anchor = new AnchorInfo(new Rectangle(10, 16, 90, 18), AnchorType.Auto);
            anchor.AddMatch(new Rectangle(10, 66, 90, 18));
            var container = new Anchor2Container { Target = target };
            container.AddAnchor(anchor);

            var matches = new Anchor2Service().GetMatches(container).ToList();

            var match = Assert.Single(matches);
            Assert.Equal(new Rectangle(120, 60, 200, 30), match.Target.Region);
            Assert.Equal(new Rectangle(10, 66, 90, 18), match.Anchors.Single().Region);
        }
    }
}
