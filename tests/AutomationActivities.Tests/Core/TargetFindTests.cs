using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using AutomationActivities.Tests.AutomationCore;
using UiPath;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Core
{
    public class TargetFindTests
    {
        /// <summary>
        /// A fresh desktop for each test, as xUnit makes a new instance of the class for each test.
        /// </summary>
        private readonly DriverStart _start = new DriverStart();

        /// <summary>
        /// A 4 x 2 white picture with one coloured pixel at (1, 1), returned as base64 in the given
        /// file format.
        /// </summary>
        private static string Picture(ImageFormat format, Color dot)
        {
            using (var picture = new Bitmap(4, 2))
            using (var drawing = Graphics.FromImage(picture))
            using (var file = new MemoryStream())
            {
                drawing.Clear(Color.White);
                picture.SetPixel(1, 1, dot);
                picture.Save(file, format);
                return Convert.ToBase64String(file.ToArray());
            }
        }

        /// <summary>
        /// TopParent limits the search to the window, so the regions found are relative to its
        /// (100, 100) origin.
        /// </summary>
        private TargetFindRequest Request(ITarget target, bool anchorRequired = false) => new TargetFindRequest
        {
            Target = target,
            Timeout = 0,
            IsAnchorSearchRequired = anchorRequired,
            ApplicationRuntimeData = new ApplicationCardRuntimeData { TopParent = new UiNodeX(_start.Window) },
        };

        private Task<ISearchResult> FindAsync(ITarget target, bool anchorRequired = false) =>
            RuntimeServiceResolver.Get<ITargetFindService>().FindAsync(Request(target, anchorRequired), CancellationToken.None);

        /// <summary>
        /// As a Click activity reaches its target: the search, then the click at the centre of the
        /// node found (of the part of it where the text or image is). The node inference between
        /// them takes the activity's runtime context, which names the workflow runtime's Activity;
        /// it leaves a target that is not searched by its selectors alone as found.
        /// </summary>
        private async Task<ISearchResult> ClickAsync(ITarget target)
        {
            var result = await FindAsync(target);
            // The size of the part that shows the text or image. Half of each side gives its
            // centre, relative to the node.
            var size = RuntimeServiceResolver.Get<IDriverService>().GetPosition(result.Target.UiNode, includeImageRect: true).Value.Size;
            result.Target.UiNode.AsDriver().Click(size.Width / 2, size.Height / 2, default, default, default, default, 0, default);
            return result;
        }

        [Fact]
        public async Task TheAnchorPicksTheTargetAmongItsDuplicates()
        {
            _start.AddButton("Save", new Rectangle(150, 150, 80, 30));
            var save = _start.AddButton("Save", new Rectangle(150, 450, 80, 30));
            _start.AddButton("Name", new Rectangle(250, 450, 80, 30));
            // At design time the anchor lay 100 to the right of the target (110 - 10). Only the
            // Save at y = 450 has Name 100 to its right, at x = 250.
            var target = new TestTarget("save", "<ctrl name='Save' />") { DesignTimeRectangle = new Rectangle(10, 10, 80, 30) }
                .WithAnchor(new TestTarget("name", "<ctrl name='Name' />") { DesignTimeRectangle = new Rectangle(110, 10, 80, 30) });

            var result = await FindAsync(target);

            Assert.Same(save, result.Target.UiNode.AsDriver());
            // (150 - 100, 450 - 100) = (50, 350).
            Assert.Equal(new Rectangle(50, 350, 80, 30), result.Target.ElementMatch.Region);
            Assert.Single(result.Anchors);
        }

        [Fact]
        public async Task AMissingAnchorFailsTheSearchOnlyWhenAnchorsAreRequired()
        {
            var save = _start.AddButton("Save", new Rectangle(150, 150, 80, 30));
            var target = new TestTarget("save", "<ctrl name='Save' />") { DesignTimeRectangle = new Rectangle(10, 10, 80, 30) }
                .WithAnchor(new TestTarget("name", "<ctrl name='Name' />") { DesignTimeRectangle = new Rectangle(110, 10, 80, 30) });

            // The Name anchor is missing. Without anchors being required, the target is still
            // found by its selector.
            Assert.Same(save, (await FindAsync(target)).Target.UiNode.AsDriver());
            Assert.Null((await FindAsync(target, anchorRequired: true)).Target);
        }

        [Fact]
        public async Task DuplicatesThatNothingTellsApartLeaveTheTargetAmbiguous()
        {
            _start.AddButton("Save", new Rectangle(150, 150, 80, 30));
            _start.AddButton("Save", new Rectangle(150, 450, 80, 30));

            var result = await FindAsync(new TestTarget("save", "<ctrl name='Save' />"));

            // Neither match can be preferred, so no target is picked, but both are kept in
            // AllMatches.
            Assert.Null(result.Target);
            Assert.Equal(2, result.AllMatches.Count);
        }

        [Fact]
        public async Task TheFuzzySelectorFindsTheTargetThatTheSelectorNoLongerFinds()
        {
            var save = _start.AddButton("Save", new Rectangle(150, 150, 80, 30));
            // A nearby node with another role, which the fuzzy selector must not choose.
            DriverStart.Add(_start.Window, "<ctrl name='Name' role='editable text' bounds='250,150,200,30' />");
            var target = new TestTarget("save", "<ctrl name='Save' />", TargetSearchSteps.Selector | TargetSearchSteps.FuzzySelector)
            {
                FuzzyPartialSelector = "<ctrl name='Save' role='push button' />",
            };

            Assert.Same(save, (await FindAsync(target)).Target.UiNode.AsDriver());

            // After the rename, the strict name='Save' no longer matches, so only the fuzzy step
            // can find the button.
            save.Set("name", "Save all");
            var result = await FindAsync(target);

            Assert.Same(save, result.Target.UiNode.AsDriver());
            Assert.Equal(TargetSearchSteps.FuzzySelector, result.Target.SearchStep);
            // (150 - 100, 150 - 100) = (50, 50).
            Assert.Equal(new Rectangle(50, 50, 80, 30), result.Target.ElementMatch.Region);
        }

        [Fact]
        public async Task ATargetFoundOnlyByItsNativeTextIsClickedWhereTheApplicationShowsTheText()
        {
            // NativeText 'Total' only has to occur in 'Total: 42', and with a null selector the
            // text search is the only way to find the node.
            var total = DriverStart.Add(_start.Window, "<ctrl role='text' text='Total: 42' bounds='150,450,120,20' />");

            var result = await ClickAsync(new TestTarget("total", null, TargetSearchSteps.TextFindAll) { NativeText = "Total" });

            Assert.Equal(TargetSearchSteps.TextFindAll, result.Target.SearchStep);
            Assert.Equal(new Rectangle(50, 350, 120, 20), result.Target.ElementMatch.Region);
            // The centre of 120 x 20 is (60, 10). The click lands on the text node and never on
            // the window.
            Assert.StartsWith("Click(60, 10,", Assert.Single(total.Actions));
            Assert.Empty(_start.Window.Actions);
        }

        /// <summary>
        /// The picture is the same when its pixels are, whatever file format holds them.
        /// </summary>
        [Fact]
        public async Task ATargetFoundOnlyByItsImageIsClickedWhereTheApplicationShowsThePicture()
        {
            // A blue-dot picture decoy at y = 150. Only the red picture at y = 450 matches the
            // target image.
            DriverStart.Add(_start.Window, "<ctrl role='image' image='" + Picture(ImageFormat.Png, Color.Blue) + "' bounds='150,150,40,20' />");
            var logo = DriverStart.Add(_start.Window, "<ctrl role='image' image='" + Picture(ImageFormat.Png, Color.Red) + "' bounds='150,450,40,20' />");

            // The target image is a BMP while the screen holds a PNG, so the match must compare
            // pixels, not file bytes.
            var result = await ClickAsync(new TestTarget("logo", null, TargetSearchSteps.Image) { ImageBase64 = Picture(ImageFormat.Bmp, Color.Red) });

            Assert.Equal(new Rectangle(50, 350, 40, 20), result.Target.ElementMatch.Region);
            // The centre of 40 x 20 is (20, 10).
            Assert.StartsWith("Click(20, 10,", Assert.Single(logo.Actions));
        }
    }
}
