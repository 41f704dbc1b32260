using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using UiPath;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.AutomationCore
{
    public class AdvancedSelectorSearchTests
    {
        [Fact]
        public async Task EachTagIsMatchedBelowTheMatchesOfTheTagBeforeAndTheMatchesPointToTheirAncestors()
        {
            var start = new DriverStart();
            foreach (var (pane, y) in new[] { ("Left", 120), ("Right", 420) })
            {
                start.Window.Add(new StandInUiNode("ctrl", new Dictionary<string, string> { ["role"] = "pane", ["name"] = pane }, new Rectangle(100, y, 400, 200))
                    .Add(new StandInUiNode("ctrl", new Dictionary<string, string> { ["name"] = "OK" }, new Rectangle(150, y + 50, 80, 30))));
            }

            var service = new SearchService(new SelectorService(), new DriverService(new SelectorService(), null, () => start.Desktop));

            var response = await service.GetAdvancedSelectorMatchesAsync(new AdvancedSelectorSearchRequest
            {
                ParentNode = new UiNodeX(start.Window),
                ApplicationLocation = new Point(100, 100),
                SelectorData = new PartialSelectorData { Selector = "<ctrl role='pane' /><ctrl name='OK' />", FindAll = true },
            }, TimeoutToken.FromCancellationToken(default));

            var panes = response.AncestorMatches.Single().Cast<IUiNodeElementMatch>().ToArray();
            var buttons = response.Matches.Cast<IUiNodeElementMatch>().ToArray();
            Assert.Equal(new[] { "Left", "Right" }, buttons.Select(b => ((StandInUiNode)panes.Single(p => p.Id == b.ParentId).Node.AsDriver()).Get("name")));
            Assert.Equal(new Rectangle(50, 370, 80, 30), buttons[1].Region);
            Assert.Empty(response.ClosestMatches);
        }
    }
}
