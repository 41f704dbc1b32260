using System;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Shared
{
    [Collection(DesignersRegistrationLast.KeyboardKeys)]
    public class SpecialKeyTests
    {
        [Fact]
        public void KeysReadFromTheirTextFormAndAliasesAreTheSameKey()
        {
            // The hotkey designers read a typed key name ignoring case; aliases share one code.
            Assert.True(Enum.TryParse("lctrl", true, out SpecialKey key));
            Assert.Equal(SpecialKey.Ctrl, key);
            Assert.Equal(SpecialKey.Enter, SpecialKey.NumEnter);
            Assert.False(Enum.TryParse("NotAKey", true, out SpecialKey _));
        }

        [Fact]
        public void KeysAreWrittenByTheFirstNameOfTheirCode()
        {
            // Aliases appended later (LeftControl, ENTER, ...) share a code; typed text keeps the first name.
            Assert.Equal("[k(ctrl)][k(enter)][k(down)]", new[] { SpecialKey.LeftControl, SpecialKey.ENTER, SpecialKey.DOWN }.GetAsText());
        }

        [Fact]
        public void AnAgentsKeyChordHoldsItsModifiersOverItsOtherKeys()
        {
            Assert.Equal("[d(alt)][k(tab)][u(alt)]", ComputerUseUIAction.KeyToText("alt+Tab"));
            Assert.Equal("[d(ctrl)][k(enter)][u(ctrl)]", ComputerUseUIAction.KeyToText("ctrl+Return"));
            Assert.Equal("[d(ctrl)]c[u(ctrl)]", ComputerUseUIAction.KeyToText("ctrl+c"));
            Assert.Equal("[d(ctrl)]1[u(ctrl)]", ComputerUseUIAction.KeyToText("ctrl+1"));
            Assert.Equal("2", ComputerUseUIAction.KeyToText("2"));
        }
    }
}
