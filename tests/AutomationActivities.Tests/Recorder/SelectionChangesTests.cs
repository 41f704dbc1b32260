using System.Drawing;
using System.Linq;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.Shared.Recorder.Design.ViewModels;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Enums;
using Xunit;

namespace AutomationActivities.Tests.Recorder
{
    public class SelectionChangesTests
    {
        private sealed class Element : IDescriptorElement
        {
            public RectangleF Region { get; set; }

            public bool Contains(RectangleF toCheck) => Region.Contains(toCheck);
        }

        private sealed class Info : IElementInfo
        {
            public IDescriptorElement Application { get; set; }
            public IDescriptorElement Element { get; set; }
            public ElementType Type { get; set; }
            public ElementStatus Status { get; set; }
            public ElementStatusReason StatusReason { get; set; }
            public ElementRendering Rendering => null;
            public IElementActionInfo ActionInfo => null;
        }

        [Fact]
        public void MergedChangesApplyAfterTheFirstAndAnAddedThenRemovedElementCancelsOut()
        {
            var kept = new Info();
            var dropped = new Info();
            var first = new SelectionChanges();
            first.Add(kept);
            first.Add(dropped);
            var second = new SelectionChanges { CustomData = null };
            second.Remove(dropped);
            second.Update(kept);

            // dropped was added then removed, so it ends in neither list. kept was added then
            // updated, so it stays only in Added.
            first.Merge(second);
            // ForceClose sets the close request and changes none of the lists.
            first.Merge(SelectionChanges.ForceClose);

            Assert.Equal(new[] { kept }, first.Added);
            Assert.Empty(first.Removed);
            Assert.Empty(first.Updated);
            Assert.True(first.IsForceCloseRequested);
        }

        [Fact]
        public void AResizableHighlightTakesInputFirstOnItsHandleOnceHoveredAndTheSmallestOneAtAPointWins()
        {
            var outer = new HighlightControlViewModel(new Element { Region = new RectangleF(0, 0, 100, 100) },
                new HighlightOptions { ElementType = ElementType.Target, ResizeMode = ElementResizeMode.ResizeToSize });
            var inner = new HighlightControlViewModel(new Element { Region = new RectangleF(90, 90, 20, 20) }, new HighlightOptions { PinType = PinType.None });
            // This point lies inside outer's bottom-right corner and also inside inner.
            var handle = new Point(97, 97);

            // Before any hover the handle point has Low priority. Hovering raises outer to High,
            // and outside its region it takes no input.
            Assert.Equal(InputPriority.Low, outer.GetInputPriority(handle));
            outer.MouseMove(handle);
            Assert.Equal(InputPriority.High, outer.GetInputPriority(handle));
            Assert.True(outer.IsMouseOverResize);
            Assert.Equal(InputPriority.None, outer.GetInputPriority(new Point(150, 150)));

            var highlights = new IHighlightControlViewModel[] { outer, inner };
            // By position the smaller inner comes first. The hovered highlight is still outer,
            // whose handle is under the mouse.
            Assert.Same(inner, highlights.GetHighlightsByPosition(handle).First());
            Assert.Same(outer, highlights.RefreshHoveredHighlight(handle));
        }
    }
}
