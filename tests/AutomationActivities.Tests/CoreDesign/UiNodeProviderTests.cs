using AutomationActivities.Tests.AutomationCore;
using UiPath.Core;
using UiPath.Core.Activities.Services;
using Xunit;

namespace AutomationActivities.Tests.CoreDesign
{
    public class UiNodeProviderTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own screen tree.
        /// </summary>
        private readonly DriverStart _start = new DriverStart("<desktop><wnd app='notepad.exe'><ctrl name='OK' /><ctrl name='Cancel' /></wnd></desktop>");

        [Fact]
        public void TheStoredSelectorFindsTheIndicatedElement()
        {
            var provider = new UiNodeProvider();
            var ok = _start.Find("<ctrl name='OK' />");

            var found = provider.GetNode("<wnd app='notepad.exe' /><ctrl name='OK' />");

            Assert.IsType<UiElement>(found);
            // AreSame accepts either a UiElement or a raw node on the other side.
            Assert.True(provider.AreSame(found, UiElement.From(ok)));
            Assert.True(provider.AreSame(found, ok));
            Assert.False(provider.AreSame(found, UiElement.From(_start.Find("<ctrl name='Cancel' />"))));
        }

        [Fact]
        public void NothingIsFoundWithoutAMatch()
        {
            var provider = new UiNodeProvider();

            Assert.Null(provider.GetNode("<wnd app='calc.exe' />"));
            // A blank selector yields null rather than throwing.
            Assert.Null(provider.GetNode(" "));
            // Null compared with an object of another type counts as different.
            Assert.False(provider.AreSame(null, "not an element"));
        }
    }
}
