using UiPath.Core;
using UiPath.Core.Activities.Selectors;
using Xunit;

namespace AutomationActivities.Tests.CoreDesign
{
    public class SelectorTests
    {
        [Fact]
        public void ParsedSelectorWritesBackItsTagsAndAttributes()
        {
            // The title uses double quotes and an entity. Parsing decodes it, and ToString writes
            // single quotes with the apostrophe re-encoded.
            var selector = new Selector("<wnd app='notepad.exe' title=\"It&apos;s *\" /><ctrl name='Text Editor' role='editable text' />");

            Assert.True(selector.IsTopLevel());
            Assert.Equal(2, selector.GetTags().Count);
            Assert.Equal("It's *", selector.GetTags()[0].GetAttributeValue("title"));
            Assert.Equal("<wnd app='notepad.exe' title='It&apos;s *' /><ctrl name='Text Editor' role='editable text' />", selector.ToString());
        }

        [Fact]
        public void RelativeSelectorJoinsItsParentAndOnlyActiveOrRequestedAttributesAreWritten()
        {
            // The first tag is ctrl, not a window, so the selector is not top-level.
            var child = new Selector("<ctrl name='{{field}}' idx='' role='push button' />");
            Assert.False(child.IsTopLevel());

            // Index 2 is role. Once inactive, it is left out of every serialization below.
            child.GetTags()[0].GetAttributes()[2].SetActive(false);
            // Each flag writes only its own kind: the empty idx here, the placeholder name on the
            // next line.
            Assert.Equal("<ctrl idx='' />", child.ToString(SelectorSerializationFlags.IncludeDefaultValues));
            Assert.Equal("<ctrl name='{{field}}' />", child.ToString(SelectorSerializationFlags.IncludePlaceholders));

            // Concat is given a clone so child stays as it is. The app of the top tag makes this a
            // remote desktop top level.
            var full = new Selector("<wnd app='mstsc.exe' />").Concat(child.Clone());
            Assert.True(full.IsRemoteDesktopTopLevel());
            Assert.Equal("<wnd app='mstsc.exe' /><ctrl name='{{field}}' idx='' />", full.ToString());
        }
    }
}
