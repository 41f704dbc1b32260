using System.Collections.Generic;
using System.ComponentModel;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using Xunit;

namespace AutomationActivities.Tests.UIAutomationNext
{
    public class PropertyVisibilityAndSwitchesTests
    {
        /// <summary>
        /// An in-memory environment whose TrySet always succeeds.
        /// </summary>
        private class Environment : IEnvironmentService
        {
            public Dictionary<string, string> Variables { get; } = new Dictionary<string, string>();

            public bool TryGet(string name, out string value) => Variables.TryGetValue(name, out value);

            public bool TrySet(string name, string value)
            {
                Variables[name] = value;
                return true;
            }
        }

        [Fact]
        public void ABrowsableAttributeIsSwitchedInPlaceAndAnAttributeWithoutSuchAValueIsLeftAlone()
        {
            var browsable = new BrowsableAttribute(true);

            Assert.True(browsable.SetValue(false));
            Assert.False(browsable.Browsable);
            // A DescriptionAttribute has no boolean value to switch, so SetValue reports false.
            Assert.False(new DescriptionAttribute("text").SetValue(true));
        }

        /// <summary>
        /// Values are trimmed and compared case-insensitively, and "on" also counts. Zero, "false",
        /// an empty string and an unset variable all read as off.
        /// </summary>
        [Theory]
        [InlineData("1", true)]
        [InlineData(" TRUE ", true)]
        [InlineData("on", true)]
        [InlineData("0", false)]
        [InlineData("false", false)]
        [InlineData("", false)]
        [InlineData(null, false)]
        public void AnEnvironmentSwitchIsOnOnlyForAnOnValue(string value, bool expected)
        {
            var environment = new Environment();
            // Null stands for a variable that was never set, as opposed to one set to an empty
            // string.
            if (value != null)
            {
                environment.TrySet("SWITCH", value);
            }

            Assert.Equal(expected, environment.IsEnabled("SWITCH"));
        }
    }
}
