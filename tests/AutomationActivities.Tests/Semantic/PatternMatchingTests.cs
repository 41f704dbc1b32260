using System.Linq;
using UiPath.Semantic.Activities.Patterns;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.Semantic.Activities.Shared.Patterns;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    /// <summary>
    /// A pattern of a search box in a form, matched against a page's elements.
    /// </summary>
    public class PatternMatchingTests
    {
        /// <summary>
        /// In the page that matches, the input sits two levels under the form, with a DIV between
        /// them.
        /// </summary>
        private const string SearchBoxPattern =
            @"<pattern xmlns:uipath=""http://uipath.org/patterns/uipath.xsd"">
                <form uipath:id=""form"">
                  <input type.equals=""search"" uipath:id=""box"" uipath:maxLevel=""2"" />
                </form>
              </pattern>";

        [Fact]
        public void APatternMatchesTheElementsOfItsShapeAndNoOtherPage()
        {
            // The second page puts a text input directly under the form, so it fails
            // type.equals="search".
            var matching = Match(SearchBoxPattern, ("FORM", null), ("DIV", null), ("INPUT", "search"));
            var other = Match(SearchBoxPattern, ("FORM", null), ("INPUT", "text"));

            var match = Assert.Single(matching);
            // The node tagged uipath:id "box" is the input, whose type is "search".
            Assert.Equal("search", Assert.Single(match.GetNodesWithId("box")).Node.Type);
            Assert.Empty(other);
        }

        /// <summary>Each element after the first is a child of the one before it.</summary>
        private static System.Collections.Generic.IList<PatternMatch> Match(string pattern, params (string Tag, string Type)[] chain)
        {
            // Ids count from 1 and each element's parent id is its own index, i.e. the id of the
            // element before it.
            var elements = chain.Select((e, i) => new WebElementData
            {
                ElementExtractionId = (i + 1).ToString(),
                ParentElementExtractionId = i == 0 ? null : i.ToString(),
                Tag = e.Tag,
                Type = e.Type,
            }).ToArray();
            var tags = new TagIdService();
            // The first child of the pattern root is the form.
            var data = new PatternDataFactory(tags).From(System.Xml.Linq.XElement.Parse(pattern).Elements().First());
            var dom = new PatternDomElementFactory(tags).From(new DOMCache { Elements = elements }, new WebElementDataExtraAttributesIndexes(new string[0]), null);
            // Attributes are compared strictly.
            return new PatternMatcher(new AttributeComparer(IAttributeComparer.CompareStrategy.Strict), tags).GetMatches(dom, data);
        }
    }
}
