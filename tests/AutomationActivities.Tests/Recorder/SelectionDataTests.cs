using System;
using System.Drawing;
using System.Linq;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Main;
using Xunit;

namespace AutomationActivities.Tests.Recorder
{
    public class SelectionDataTests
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

        private static (SelectionData Data, Element App, Info Target, Info Anchor) Sample()
        {
            var data = new SelectionData();
            var app = new Element();
            // AddApplication returns that application's data, which holds its elements and its
            // point.
            var appData = data.AddApplication(app);
            var target = new Info { Application = app, Element = new Element(), Type = ElementType.Target };
            var anchor = new Info { Application = app, Element = new Element(), Type = ElementType.Anchor };
            appData.Elements.Add(target);
            appData.Elements.Add(anchor);
            appData.Point = new PointData { Position = PointAnchoring.TopLeft, X = 3 };
            return (data, app, target, anchor);
        }

        [Fact]
        public void CloneKeepsTheSelectionAndIsIndependentOfIt()
        {
            var (data, app, target, anchor) = Sample();

            var clone = data.Clone();
            var cloneApp = clone.Selection.Single();
            // The clone shares application and element references, not copies of them.
            Assert.Same(app, cloneApp.Application);
            Assert.Equal(new IElementInfo[] { target, anchor }, cloneApp.Elements);
            Assert.Equal(3, cloneApp.Point.X);
            Assert.Same(target, clone.GetElementInfo(target.Element));

            // Removing from the original leaves the clone whole, and the point is a copy.
            Assert.True(data.Remove(anchor.Element));
            // Changing the original's point afterwards does not reach the clone's copy.
            data.Selection.Single().Point.X = 9;
            Assert.Equal(2, cloneApp.Elements.Count());
            Assert.Equal(3, cloneApp.Point.X);
        }

        [Fact]
        public void RemovingTheApplicationDropsItsElementsAndAnUnknownElementThrows()
        {
            var (data, app, target, _) = Sample();

            Assert.True(data.IsApplicationInSelection(app));
            // An element not in the selection throws instead of returning false.
            Assert.Throws<InvalidOperationException>(() => data.Remove(new Element()));
            // Removing the application removes its elements with it and leaves the selection
            // empty.
            Assert.True(data.Remove(app));
            Assert.True(data.IsEmpty);
            Assert.Null(data.GetElementInfo(target.Element));
        }
    }
}
