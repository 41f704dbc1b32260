using System.Linq;
using UiPath.UIAutomationNext.Activities.Rules;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.UIAutomationNext
{
    public class SelectorServiceTests
    {
        private readonly SelectorService _service = new SelectorService();

        [Fact]
        public void SelectorIsReadIntoTagsAndWrittenBackTheSame()
        {
            // The &apos; entity must be decoded when read. The text, including the matching:
            // prefix, must be written back exactly.
            var text = "<wnd app='notepad.exe' matching:title='regex' title='.*Note&apos;s' /><ctrl name='Text Editor' role='editable text' />";

            Assert.True(_service.TryCreate(text, out var model));
            Assert.Equal(new[] { "wnd", "ctrl" }, model.Tags.Select(t => t.Tag));
            Assert.Equal(".*Note's", model.Tags[0].GetAttribute("title"));
            Assert.Equal("regex", model.Tags[0].Attributes.Single(a => a.Prefix == "matching").Value);
            Assert.Equal(text, model.AsText);
            // With removeExtension the ".exe" is dropped.
            Assert.Equal("notepad", _service.GetAppName(text, removeExtension: true));
        }

        [Fact]
        public void ACellIsToldByTheRoleOrWebTagOfTheLastTag()
        {
            // Only the last tag decides: role 'cell', or a webctrl with tag TD. A table tag higher
            // up does not count.
            Assert.True(_service.IsCell("<wnd app='excel.exe' /><ctrl name='B2' role='cell' />"));
            Assert.True(_service.IsCell("<html app='msedge.exe' /><webctrl tag='TD' />"));
            Assert.False(_service.IsCell("<wnd app='excel.exe' /><ctrl role='table' /><ctrl name='Name' role='editable text' />"));
            Assert.False(_service.IsCell("not a selector"));
        }

        [Fact]
        public void TextThatIsNoRunOfTagsIsNoSelector()
        {
            // Trailing text, a string expression or blank text means the input is not a selector.
            Assert.False(_service.TryCreate("<wnd app='a.exe' /> trailing", out _));
            Assert.False(_service.TryCreate("\"<wnd />\" + name", out _));
            Assert.False(_service.TryCreate("   ", out _));
        }

        [Fact]
        public void BrowserIsToldByTheTopTagAndCanBeChanged()
        {
            Assert.Equal(NBrowserType.Edge, _service.GetBrowserType("<html app='msedge.exe' title='x' />"));
            // 'chrome*' is a wildcard app name. It maps to Chrome only when partial matches are
            // allowed.
            Assert.Equal(NBrowserType.None, _service.GetBrowserType("<html app='chrome*' />"));
            Assert.Equal(NBrowserType.Chrome, _service.GetBrowserType("<html app='chrome*' />", allowPartialMatch: true));

            var updated = "";
            // Only the app of the top tag is rewritten. The rest of the selector is kept as it
            // was.
            Assert.True(_service.TryChangeBrowserType("<html app='chrome.exe' /><webctrl tag='A' />", NBrowserType.Firefox, ref updated));
            Assert.Equal("<html app='firefox.exe' /><webctrl tag='A' />", updated);
        }

        [Fact]
        public void FuzzyTextCheckIsAddedAndReadBack()
        {
            var model = _service.Create("<wnd app='a.exe' /><ctrl role='push button' />");
            var withCheck = _service.UpdateFuzzyChecks(model, GetTextMethod.Native, "OK").AsText;

            // The selector read back is the one without the fuzzy check. A selector with no check
            // gives null.
            var checks = _service.GetFuzzyChecks(withCheck);

            Assert.Equal("OK", checks.Text);
            Assert.Equal(GetTextMethod.Native, checks.TextMethod);
            Assert.Equal("<wnd app='a.exe' /><ctrl role='push button' />", checks.Selector);
            Assert.Null(_service.GetFuzzyChecks("<wnd app='a.exe' />"));
        }

        [Fact]
        public void RulesReadTheAppsOfAQuotedSelector()
        {
            // A quoted selector string in which the second window's attribute uses doubled double
            // quotes.
            var quoted = "\"<wnd app='EXCEL.EXE' /><wnd app=\"\"excel.exe\"\" cls='x' /><ctrl name='a' />\"";

            // Only EXCEL.EXE comes back for the two window tags.
            Assert.Equal(new[] { "EXCEL.EXE" }, RulesSelectorHelper.GetAppNames(quoted));
            Assert.True(RulesSelectorHelper.TryGetSelector(quoted, out var model) && RulesSelectorHelper.IsExcel(model));
            // A concatenation that starts with a variable yields no app names.
            Assert.Empty(RulesSelectorHelper.GetAppNames("selectorVariable + \"<ctrl />\""));
        }
    }
}
