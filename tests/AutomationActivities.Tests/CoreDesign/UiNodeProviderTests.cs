using System.Collections.Generic;
using System.Drawing;
using UiPath;
using UiPath.Core;
using UiPath.Core.Activities.Services;
using Xunit;

namespace AutomationActivities.Tests.CoreDesign
{
    public class UiNodeProviderTests
    {
        private static StandInUiNode Node(string tag, params (string Name, string Value)[] attributes)
        {
            var values = new Dictionary<string, string>();
            foreach (var (name, value) in attributes)
            {
                values[name] = value;
            }

            return new StandInUiNode(tag, values, new Rectangle(0, 0, 10, 10));
        }

        [Fact]
        public void TheStoredSelectorFindsTheIndicatedElement()
        {
            var ok = Node("ctrl", ("name", "OK"));
            var cancel = Node("ctrl", ("name", "Cancel"));
            var desktop = Node("desktop");
            desktop.Add(Node("wnd", ("app", "notepad.exe")).Add(ok).Add(cancel));
            var provider = new UiNodeProvider(() => desktop);

            var found = provider.GetNode("<wnd app='notepad.exe' /><ctrl name='OK' />");

            Assert.IsType<UiElement>(found);
            Assert.True(provider.AreSame(found, UiElement.From(ok)));
            Assert.True(provider.AreSame(found, ok));
            Assert.False(provider.AreSame(found, UiElement.From(cancel)));
        }

        [Fact]
        public void NothingIsFoundWithoutADriverOrAMatch()
        {
            var desktop = Node("desktop");
            desktop.Add(Node("wnd", ("app", "notepad.exe")));

            Assert.Null(new UiNodeProvider(() => null).GetNode("<wnd app='notepad.exe' />"));
            Assert.Null(new UiNodeProvider(() => desktop).GetNode("<wnd app='calc.exe' />"));
            Assert.Null(new UiNodeProvider(() => desktop).GetNode(" "));
            Assert.False(new UiNodeProvider(() => desktop).AreSame(null, "not an element"));
        }
    }
}
