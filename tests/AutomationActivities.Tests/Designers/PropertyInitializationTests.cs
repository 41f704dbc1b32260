using System.Activities.DesignViewModels;
using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Design.Services;
using Xunit;

namespace AutomationActivities.Tests.Designers
{
    public class PropertyInitializationTests
    {
        /// <summary>
        /// Mode starts null, so initialization must create its DesignProperty. Chosen already holds
        /// a value, which its default must not overwrite.
        /// </summary>
        private class ViewModel : IDesignerPropertiesViewModel
        {
            [DefaultValue("Background")]
            public DesignProperty<string> Mode { get; set; }

            [DefaultValue("Background")]
            public DesignProperty<string> Chosen { get; set; } = new() { Value = "Foreground" };
        }

        [Fact]
        public void ADefaultValueFillsOnlyAPropertyWithoutAValue()
        {
            var viewModel = new ViewModel();

            // Afterwards Mode takes its DefaultValue and Chosen keeps "Foreground".
            PropertyInitialization.Initialize(viewModel);

            Assert.Equal("Background", viewModel.Mode.Value);
            Assert.Equal("Foreground", viewModel.Chosen.Value);
        }
    }
}
