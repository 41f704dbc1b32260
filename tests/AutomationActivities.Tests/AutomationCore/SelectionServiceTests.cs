using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.AutomationCore
{
    public class SelectionServiceTests
    {
        /// <summary>
        /// One selector service and one async driver service are shared by every service built on
        /// them. The last three dependencies are passed as null.
        /// </summary>
        private static SelectionService Create()
        {
            var selectors = new SelectorService();
            var driverAsync = new DriverAsyncService();
            return new SelectionService(new DriverService(selectors, new Lazy<IDriverAsyncService>(() => driverAsync)), driverAsync, selectors,
                new UiRoleService(driverAsync), null, null, null);
        }

        [Fact]
        public async Task TheTextIsReadByTheFirstAllowedMethodWhoseTextTheFilterTakes()
        {
            var start = new DriverStart();
            // The element carries three texts: a blank text, the accessible name "Save" and the
            // full text "Save file".
            var button = DriverStart.Add(start.Window, "<ctrl name='OK' text=' ' aaname='Save' fulltext='Save file' bounds='150,160,80,30' />");
            var request = new GetTextRequest { NodeX = new UiNodeX(button) };
            var service = Create();

            // The same request is reused, so the filter set for the second call stays in force for
            // the third.
            var first = await service.GetTextAsync(request, CancellationToken.None);
            // Rejecting "Save" makes the service move on to the full text.
            request.TextFilteringFunc = text => text != "Save";
            var filtered = await service.GetTextAsync(request, CancellationToken.None);
            // With the method forced to Native there is no fallback to another method, so the
            // result is null.
            request.EnforcedMethod = GetTextMethod.Native;
            var enforced = await service.GetTextAsync(request, CancellationToken.None);

            Assert.Equal(("Save", GetTextMethod.Accessibility), (first.Text, first.Method));
            Assert.Equal(("Save file", GetTextMethod.FullText), (filtered.Text, filtered.Method));
            Assert.Null(enforced);
        }

        [Fact]
        public void AnMdiChildKeepsItsOwnWindowInTheScopeOfItsSelector()
        {
            var service = Create();
            // The selector has three tags: an Excel window, its MDI client and a cell.
            Assert.True(service.TryCreateSelector("<wnd app='excel.exe' /><wnd cls='MDIClient' /><ctrl name='Cell' />", out var selector));

            // Without MDI, the scope is the top window alone and the two remaining tags form the
            // selector. With MDI, the scope also takes the client, leaving one tag.
            var scoped = service.GetScopedSelector(selector, false);
            var mdiScoped = service.GetScopedSelector(selector, true);

            Assert.Single(scoped.ScopeSelector.Tags);
            Assert.Equal(2, scoped.Selector.Tags.Count);
            Assert.Equal(2, mdiScoped.ScopeSelector.Tags.Count);
            Assert.Single(mdiScoped.Selector.Tags);
            Assert.True(service.IsExcel(selector.AsText));
        }

        [Fact]
        public void ImagesAreAsAlikeAsTheShareOfTheirEqualPixels()
        {
            // Each image has 4x5 = 20 pixels and two of them differ, so the score is 18/20 = 0.9.
            using var first = new Bitmap(4, 5);
            using var second = new Bitmap(4, 5);
            second.SetPixel(0, 0, Color.Red);
            second.SetPixel(3, 4, Color.Red);

            Assert.Equal(0.9, Create().CompareImages(first, second), 3);
            // Images of different sizes score 0, even with the same pixel count.
            Assert.Equal(0, Create().CompareImages(first, new Bitmap(5, 4)));
        }
    }
}
