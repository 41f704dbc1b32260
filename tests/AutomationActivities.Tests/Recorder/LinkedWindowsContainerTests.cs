using System;
using Moq;
using UiPath.Shared.Recorder.Design;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using Xunit;

namespace AutomationActivities.Tests.Recorder
{
    public class LinkedWindowsContainerTests
    {
        [Fact]
        public void AWindowThatCannotBeResizedStaysDockedUnderTheMovedTopWindow()
        {
            // SetupAllProperties makes the mocks keep assigned values, so what the container
            // writes to bottom can be read back.
            var top = new Mock<IResizableWindow>().SetupAllProperties();
            var bottom = new Mock<IWindow>().SetupAllProperties();
            _ = new LinkedWindowsContainer(top.Object, bottom.Object);

            top.Object.Left = 50;
            top.Object.Top = 100;
            top.Object.Height = 40;
            // Only this event moves bottom. It lands at top's Left, and at top's Top plus Height:
            // 100 + 40 = 140.
            top.Raise(w => w.LocationChanged += null, EventArgs.Empty);

            Assert.Equal(50, bottom.Object.Left);
            Assert.Equal(140, bottom.Object.Top);
        }
    }
}
