using System.Xml.Linq;
using UiPath.Semantic.Activities.Shared.Patterns;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class PatternTransformationTests
    {
        [Fact]
        public void ARegexTransformationOfAPatternKeepsTheFirstGroupOfAMatchingTextAndNothingOfAnother()
        {
            // Apply returns the first capture group of a match, here "42". A text the expression
            // doesn't match gives nothing, so either null or empty passes.
            var transformation = TransformationFactory.FromXml(XElement.Parse(@"<transformation type=""Regex"" expression=""id=(\d+)"" />"));

            Assert.Equal(TransformationType.Regex, transformation.Type);
            Assert.Equal("42", transformation.Apply("order id=42 shipped"));
            Assert.True(string.IsNullOrEmpty(transformation.Apply("no number here")));
        }

        /// <summary>
        /// Each case lacks one part: a type other than Regex, no type at all, or no expression. The
        /// factory throws rather than returning a transformation.
        /// </summary>
        [Theory]
        [InlineData(@"<transformation type=""Replace"" expression=""a"" />")]
        [InlineData(@"<transformation expression=""a"" />")]
        [InlineData(@"<transformation type=""regex"" />")]
        public void ATransformationOfAnotherTypeOrWithoutItsExpressionIsRefused(string xml)
        {
            Assert.Throws<UnsupportedPatternException>(() => TransformationFactory.FromXml(XElement.Parse(xml)));
        }
    }
}
