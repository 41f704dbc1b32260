using System;
using System.Linq;
using UiPath.Core.Activities.Element.Keyboard;
using UiPath.UIAutomationNext.Models;
using Xunit;

namespace AutomationActivities.Tests.CoreDesign
{
    public class SpecialKeyServiceTests
    {
        [Fact]
        public void EveryListedSpecialKeyIsReadBackByTheKeyboardDesigners()
        {
            var keys = SpecialKeyService.Instance.GetSpecialKeys().ToList();

            Assert.Contains("enter", keys);
            Assert.Equal(keys.Count, keys.Distinct().Count());
            // Parsed case-insensitively into SpecialKey. A listed key with no enum member fails,
            // with the key as the message.
            Assert.All(keys, k => Assert.True(Enum.TryParse(k, true, out SpecialKey _), k));
        }
    }
}
