using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class MatchingConfirmationTests
    {
        /// <summary>
        /// Threshold 0.8: a server matching scored 0.3 needs confirmation and one scored 0.95 does
        /// not. A Direct matching scored 0.3 needs none.
        /// </summary>
        [Theory]
        [InlineData((int)SchemaMatchingOrigin.Server, 0.3, true)]
        [InlineData((int)SchemaMatchingOrigin.Server, 0.95, false)]
        [InlineData((int)SchemaMatchingOrigin.Direct, 0.3, false)]
        public void AMatchingTheServerScoredLowIsConfirmedByTheUserAndNoOther(int origin, double score, bool confirmed)
        {
            var source = SchemaElement.KeyValue("Name", "Ada");
            var target = SchemaElement.KeyOnly("Full name");
            var matching = new SchemaMatching
            {
                SourceSchema = new Schema(DetectionType.Manual, new[] { source }),
                TargetSchema = new Schema(DetectionType.Manual, new[] { target }),
                Mappings = new[] { new SchemaMatchingElement { SourceElement = source, TargetElement = target, Score = score } },
                Origin = (SchemaMatchingOrigin)origin,
            };

            Assert.Equal(confirmed, matching.RequiresUserConfirmation(0.8));
        }
    }
}
