using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using UiPath;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using Xunit;

namespace AutomationActivities.Tests.AutomationCore
{
    public class AdvancedSelectorSearchTests
    {
        [Fact]
        public async Task EachTagIsMatchedBelowTheMatchesOfTheTagBeforeAndTheMatchesPointToTheirAncestors()
        {
            // Two panes, each holding a button named OK, so the second tag has two matches, one
            // under each match of the first tag.
            var start = new DriverStart(@"<desktop><wnd app='notepad.exe' bounds='100,100,800,600'>
                <ctrl role='pane' name='Left' bounds='100,120,400,200'><ctrl name='OK' bounds='150,170,80,30' /></ctrl>
                <ctrl role='pane' name='Right' bounds='100,420,400,200'><ctrl name='OK' bounds='150,470,80,30' /></ctrl></wnd></desktop>");
            var service = RuntimeServiceResolver.Get<ISearchService>();

            var response = await service.GetAdvancedSelectorMatchesAsync(new AdvancedSelectorSearchRequest
            {
                ParentNode = new UiNodeX(start.Window),
                ApplicationLocation = new Point(100, 100),
                SelectorData = new PartialSelectorData { Selector = "<ctrl role='pane' /><ctrl name='OK' />", FindAll = true },
            }, TimeoutToken.FromCancellationToken(default));

            // The selector has two tags, so there is one level of ancestor matches, holding the
            // panes the buttons were found under.
            var panes = response.AncestorMatches.Single().Cast<IUiNodeElementMatch>().ToArray();
            var buttons = response.Matches.Cast<IUiNodeElementMatch>().ToArray();
            // Each button's ParentId leads back to its own pane: the first OK to Left, the second
            // to Right.
            Assert.Equal(new[] { "Left", "Right" }, buttons.Select(b => ((StandInUiNode)panes.Single(p => p.Id == b.ParentId).Node.AsDriver()).Get("name")));
            // Regions are relative to ApplicationLocation: the second OK at 150,470 less 100,100
            // gives 50,370, with its size kept at 80 by 30.
            Assert.Equal(new Rectangle(50, 370, 80, 30), buttons[1].Region);
            // The assertion expects no closest matches when every tag of the selector is found.
            Assert.Empty(response.ClosestMatches);
        }
    }
}
