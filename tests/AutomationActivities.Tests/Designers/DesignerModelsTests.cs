/*
 * Unit tests pin down the behaviour the activity designers rely on, each test building its inputs
 * directly and checking one component on its own. They cover copying and serialising selector
 * models, the JSON shape of targets sent to the web editor, how selection states map to validation
 * results, and clamping a window position into a screen area. They also cover a time-based cache
 * and the shaping of new variable names. No state is shared between tests, so they can run in any
 * order.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Designers
{
    public class DesignerModelsTests
    {
        [Fact]
        public void SelectorEditedThroughItsModelLeavesTheOriginalAsItWas()
        {
            var window = new SelectorTagModel("wnd");
            window.AddAttribute("app", "notepad.exe");
            var button = new SelectorTagModel("ctrl");
            button.AddAttribute("name", "O'K & <go>");
            button.AddFuzzyAttribute("text", "OK", 0.5);
            var original = new SelectorModel(new[] { window, button });

            // Building a new model from the original's tags must copy them, because the original
            // is asserted below still to hold the text attribute removed here.
            var edited = new SelectorModel(original.Tags);
            edited.Tags.Last().RemoveAttribute("text");

            // AsText writes tags back to back, escaping the apostrophe, ampersand and angle
            // brackets as XML entities; the removed fuzzy attribute takes its matching and
            // fuzzylevel entries with it.
            Assert.Equal("<wnd app='notepad.exe' /><ctrl name='O&apos;K &amp; &lt;go&gt;' />", edited.AsText);
            // TagPerLine puts Environment.NewLine between tags, and a fuzzy attribute is written
            // as its value plus a matching:text='fuzzy' and a fuzzylevel:text entry holding the
            // level.
            Assert.Equal("<wnd app='notepad.exe' />" + Environment.NewLine + "<ctrl name='O&apos;K &amp; &lt;go&gt;' text='OK' matching:text='fuzzy' fuzzylevel:text='0.5' />",
                original.ToXml(SelectorToXmlOptions.TagPerLine));
        }

        [Fact]
        public void TargetWithAnchorsTravelsToTheWebEditorWithEnumNames()
        {
            var target = new TargetAnchorableDto
            {
                Selector = "<ctrl name='OK' />",
                SearchSteps = TargetSearchSteps.Fuzzy,
                WaitForReady = NWaitForReady.Complete,
                DesignTimeRectangle = new UiPath.UIAutomationNext.API.Models.RectangleDto { X = 1, Y = 2, Width = 3, Height = 4 },
                Anchors = new[] { new TargetDto { Text = "Name", ElementType = UIElementType.Text } },
            };

            var json = JsonConvert.SerializeObject(target);
            var read = JsonConvert.DeserializeObject<TargetAnchorableDto>(json);

            // The enums must appear as their names rather than numbers in the JSON.
            Assert.Contains("\"SearchSteps\":\"Fuzzy\"", json);
            Assert.Contains("\"WaitForReady\":\"Complete\"", json);
            // The round trip must keep the selector, the enum value, the nested rectangle and the
            // anchor list.
            Assert.Equal(target.Selector, read.Selector);
            Assert.Equal(TargetSearchSteps.Fuzzy, read.SearchSteps);
            Assert.Equal(4, read.DesignTimeRectangle.Height);
            Assert.Equal("Name", read.Anchors.Single().Text);
        }

        [Fact]
        public void AMissingTargetIsReportedToTheWebEditor()
        {
            var missing = TargetValidationStatus.From(SelectionHelperState.NoTarget);
            var found = TargetValidationStatus.From(SelectionHelperState.TargetFoundValidated);
            var duplicates = TargetValidationStatus.From(SelectionHelperState.TargetNotFoundDuplicates);

            // Without a target the status is both invalid and flagged as missing, and it carries a
            // message for the editor.
            Assert.False(missing.IsValid);
            Assert.True(missing.IsMissingTarget);
            Assert.False(string.IsNullOrEmpty(missing.Message));
            Assert.True(found.IsValid);
            // Duplicates are invalid but not a missing target, and the editor gets a different
            // message for them.
            Assert.False(duplicates.IsValid);
            Assert.False(duplicates.IsMissingTarget);
            Assert.NotEqual(missing.Message, duplicates.Message);
        }

        [Fact]
        public void AWindowIsPlacedInsideTheWorkingArea()
        {
            var service = new WindowPositionService();
            var screen = new Rectangle(0, 0, 1000, 800);

            // A 300 by 200 window at 950,790 overflows the 1000 by 800 area, so it is pulled back
            // to 1000-300=700 and 800-200=600.
            Assert.Equal(new Point(700, 600), service.GetWindowPositionInScreenBounds(screen, new Point(950, 790), new Rectangle(950, 790, 300, 200)));
            // A window that already fits keeps its requested position.
            Assert.Equal(new Point(10, 20), service.GetWindowPositionInScreenBounds(screen, new Point(10, 20), new Rectangle(10, 20, 300, 200)));
            // A window larger than the area keeps its top left corner inside it.
            Assert.Equal(new Point(0, 0), service.GetWindowPositionInScreenBounds(screen, new Point(-50, -50), new Rectangle(-50, -50, 1200, 900)));
        }

        [Fact]
        public async Task ACachedValueIsReadAgainOnlyOnceItExpired()
        {
            var reads = 0;
            // The first read gets 0 as the previous value, since it yields 0+1*10=10.
            var cache = new CacheWithExpiration<int>((previous, _) => Task.FromResult(previous + ++reads * 10), 1000);

            Assert.Equal(10, await cache.GetAsync());
            // Within the expiration the cached 10 is returned without a second read.
            Assert.Equal(10, await cache.GetAsync());
            // The 1100 ms wait outlasts the 1000 given at construction, so the next call reads
            // again: 10+2*10=30.
            await Task.Delay(1100);
            // The read is handed the value it replaces.
            Assert.Equal(30, await cache.GetAsync());
            Assert.Equal(2, reads);
        }

        [Fact]
        public void NamesOfNewVariablesFollowTheProjectLanguage()
        {
            // A Visual Basic project, the default: names compare without case, and a name the
            // language rejects is prefixed, with each character not allowed in a name made an
            // underscore, until it is valid.
            Assert.Equal("_1st", "1st".ToSafeVariableName());
            // A name that is already valid passes through unchanged.
            Assert.Equal("title", "title".ToSafeVariableName());
            Assert.Equal("_user_name", "user name".ToSafeVariableName());
            Assert.True("Title".IsSameVariable("title"));
            // Names that differ by more than case are different variables.
            Assert.False("title".IsSameVariable("titles"));
        }
    }
}
