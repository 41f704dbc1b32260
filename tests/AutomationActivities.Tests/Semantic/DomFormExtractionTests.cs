/*
 * Runs DOMExtractorService on a made-up form page, with the driver, the JavaScript runner and the
 * configuration mocked. Add records each element three ways: its rectangle and its extractor id
 * (by node, for the driver mocks) and a WebElementData (for the JavaScript mock). These have to
 * agree, because the extractor joins what the driver reports about a node with the element data
 * the JavaScript runner returns. The second test works on DOMTree directly, removing an input that
 * computer vision found around an input from the page.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Helpers;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;
using UiPath.Shared.Anchor2;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    /// <summary>
    /// A page of a form, as the browser reports its elements, read by the DOM extractor into the
    /// fields of a schema, each named by its label.
    /// </summary>
    public class DomFormExtractionTests
    {
        /// <summary>
        /// Answers to GetBulkPositionAsync, one rectangle per node.
        /// </summary>
        private readonly Dictionary<IUiNodeX, Rectangle> _positions = new();
        /// <summary>
        /// Answers to the DomExtractor attribute: "page_" followed by the element's extraction id.
        /// </summary>
        private readonly Dictionary<IUiNodeX, string> _extractorIds = new();
        /// <summary>
        /// The elements the JavaScript runner reports, in the order they were added.
        /// </summary>
        private readonly List<WebElementData> _elements = new();

        [Fact]
        public async Task TheFieldsOfAFormAreNamedByTheLabelThatPointsAtThemAndByTheTextBesideThem()
        {
            // The root DIV covers the whole 800 x 600 page, which is the same area as ImageArea
            // below.
            var root = Add("1", null, "DIV", new Rectangle(0, 0, 800, 600));
            // The for attribute "first" points this label at the input whose id is "first".
            Add("2", "1", "LABEL", new Rectangle(10, 12, 90, 18), text: "First name", forId: "first");
            Add("3", "1", "INPUT", new Rectangle(120, 8, 200, 28), type: "text", id: "first");
            // This SPAN has no for attribute. It sits to the left of input 5, 4 pixels lower (62
            // against 58), so only its position can tie it to that input.
            Add("4", "1", "SPAN", new Rectangle(10, 62, 90, 18), text: "Last name");
            Add("5", "1", "INPUT", new Rectangle(120, 58, 200, 28), type: "text");

            var schema = await CreateExtractor().GetSchemaAsync(new ExtractDOMRequest
            {
                IndicateData = new IndicateElementData { Node = root, ImageArea = new Rectangle(0, 0, 800, 600), ImageBase64 = Page },
            }, new DOMSettings(), CancellationToken.None);

            // The keys are sorted before comparing, so the order in which the extractor lists its
            // fields does not matter.
            Assert.Equal(new[] { "First name", "Last name" }, schema.PlainElements.Select(e => e.Key).OrderBy(k => k));
            var lastName = schema.PlainElements.Single(e => e.Key == "Last name");
            // Bounds is the input's rectangle, while KeyBounds is the rectangle of the span that
            // names it.
            Assert.Equal(new Rectangle(120, 58, 200, 28), lastName.Bounds);
            Assert.Equal(new Rectangle(10, 62, 90, 18), lastName.KeyBounds);
        }

        [Fact]
        public void AnInputFoundByVisionAroundAPageInputOnTheTopLevelGivesWayToIt()
        {
            // The vision input is removed and its page input is lifted to the top level.
            var tree = DOMTree.From(new[]
            {
                new DOMRawUiNodeElement { Id = 1, ParentId = -1, ElementType = UIElementType.Input, ElementTypeSource = ElementTypeSource.CV },
                new DOMRawUiNodeElement { Id = 2, ParentId = 1, ElementType = UIElementType.Input, ElementTypeSource = ElementTypeSource.DOM },
            });

            // The return value is the number of nodes removed: here only the vision input is
            // removed.
            Assert.Equal(1, tree.RemoveDuplicateInputElements());
            // The page input that is left now has ParentId -1, the same top level its removed
            // parent had.
            Assert.Equal(-1, tree.GetNodes().Single().Element.ParentId);
        }

        /// <summary>
        /// A blank bitmap, the same size as ImageArea, encoded to base64; the bitmap is disposed
        /// once it has been encoded.
        /// </summary>
        private static string Page
        {
            get
            {
                using var page = new Bitmap(800, 600);
                return page.ToBase64();
            }
        }

        /// <summary>
        /// Registers one element of the page and returns its mock node. parentId is null only for
        /// the root.
        /// </summary>
        private IUiNodeX Add(string extractionId, string parentId, string tag, Rectangle region,
            string text = null, string type = null, string id = null, string forId = null)
        {
            // Each call creates a new node, which then serves as its key in both dictionaries.
            var node = Mock.Of<IUiNodeX>();
            _positions[node] = region;
            _extractorIds[node] = "page_" + extractionId;
            _elements.Add(new WebElementData
            {
                ElementExtractionId = extractionId,
                ParentElementExtractionId = parentId,
                Tag = tag,
                Type = type,
                Id = id,
                For = forId,
                InnerText = text,
                Root = parentId == null ? 1 : 0,
            });
            return node;
        }

        private IDOMExtractorService CreateExtractor()
        {
            // The no-op sink drops every log line.
            var loggers = new TaggedLoggerFactory(LogLevel.Error, (_, _, _, _, _) => { });

            var driver = new Mock<IDriverService>();
            // Every node the extractor asks about must have been added, or the dictionary lookup
            // throws.
            driver.Setup(d => d.GetBulkPositionAsync(It.IsAny<IEnumerable<IUiNodeX>>(), true))
                .ReturnsAsync((IEnumerable<IUiNodeX> nodes, bool _) => nodes.ToDictionary(n => n, n => _positions[n]));
            driver.Setup(d => d.GetAttributeAsync<string>(It.IsAny<IEnumerable<IUiNodeX>>(), UiNodeAttribute.DomExtractor))
                .ReturnsAsync((IEnumerable<IUiNodeX> nodes, UiNodeAttribute _) => nodes.ToDictionary(n => n, n => _extractorIds[n]));
            // No node reports any visible inner text.
            driver.Setup(d => d.GetAttributeAsync<string>(It.IsAny<IEnumerable<IUiNodeX>>(), UiNodeAttribute.HtmlVisibleInnerText))
                .ReturnsAsync(new Dictionary<IUiNodeX, string>());

            var driverAsync = new Mock<IDriverAsyncService>();
            driverAsync.Setup(d => d.IsWebAsync(It.IsAny<IUiNodeX>())).ReturnsAsync(true);
            // Every added node, the root included, is given as a descendant, whatever the selector
            // and depth.
            driverAsync.Setup(d => d.GetDescendantsAsync(It.IsAny<IUiNodeX>(), It.IsAny<string>(), It.IsAny<int>(), It.IsAny<CancellationToken>()))
                .ReturnsAsync(() => _positions.Keys.ToList());

            var js = new Mock<ISemaJsRunnerService>();
            // A new array is built on each call, so elements added before the call are included.
            js.Setup(j => j.SemanticExtractDataAsync(It.IsAny<SemanticExtractDataRequest>()))
                .ReturnsAsync(() => new DOMWebData(null, _elements.ToArray(), true));
            js.Setup(j => j.GetFrameworkAsync(It.IsAny<IUiNodeX>())).ReturnsAsync(new DOMFrameworkTypeWithVariant(DOMFrameworkType.None));
            // No element is reported as invisible.
            js.Setup(j => j.GetInvisibleElements(It.IsAny<IUiNodeX>(), It.IsAny<string>(), It.IsAny<string[]>())).ReturnsAsync(new string[0]);

            var configuration = new Mock<IServerConfigurationService>();
            // A default DOMExtractorConfig stands in for the server configuration.
            configuration.Setup(c => c.GetAsync<DOMExtractorConfig>(It.IsAny<ServerConfigurationKey>(), It.IsAny<CancellationToken>()))
                .ReturnsAsync(new DOMExtractorConfig());

            // The radio service and the date group service share one DOMGroupAutoAnchor, and the
            // date group service and the extractor share one DOMDateTimeService.
            var groupAnchor = new DOMGroupAutoAnchor();
            var dateTime = new DOMDateTimeService(new OSCultureInfo());
            return new DOMExtractorService(
                driver.Object,
                driverAsync.Object,
                new PersistenceServiceNoImpl(),
                Mock.Of<IPdfExtractorService>(),
                loggers,
                js.Object,
                Mock.Of<IDOMRelationsService>(),
                RuntimeServiceResolver.Get<IComputerVisionService>(),
                new DOMExtractorRadioService(groupAnchor),
                new DOMExtractorValueService(),
                configuration.Object,
                new DOMDateGroupService(groupAnchor, dateTime),
                new DOMGeometricAutoAnchor(loggers),
                dateTime,
                Mock.Of<IDOMExtractorFrameworkService>(),
                Mock.Of<IDOMTableExtractionService>(),
                new DOMClickPointInfoService(loggers),
                Mock.Of<IBrowserDebuggerScopeFactory>(),
                Mock.Of<IApplicationConfigProvider>(),
                Mock.Of<IImageDrawingService>(),
                Mock.Of<IPatternService>(),
                Mock.Of<IRulesManager>(),
                new DOMAnchor2Service(new Anchor2Service()),
                Mock.Of<ISemanticTelemetryService>(),
                Mock.Of<ITopLayerExtractorService>());
        }
    }
}
