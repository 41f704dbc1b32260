using System.Collections.Generic;
using AutomationActivities.Tests.AutomationCore;
using UiPath.Core;
using UiPath.Core.Activities.Design;
using UiPath.UIAutomationCore.UiExplorer;
using Xunit;

namespace AutomationActivities.Tests.CoreDesign
{
    public class SelectorEditingTests
    {
        [Fact]
        public void EditingAValueChangesEveryAttributeHoldingItAndDroppingOneLeavesItOut()
        {
            // "Notes" is held by attributes on two different tags, and ChangeValues rewrites both
            // of them.
            using var model = new EditingModel("<wnd app='notepad.exe' title='Notes' /><ctrl name='Notes' role='push button' />", null, null);

            Assert.Contains(model.GetAttributes(), a => a.Value == "Notes");
            model.ChangeValues("Notes", "Draft");
            Assert.Equal("<wnd app='notepad.exe' title='Draft' /><ctrl name='Draft' role='push button' />", model.SelectorString);

            // The role value is not listed by GetAttributes, yet it is still written unchanged
            // below.
            Assert.DoesNotContain(model.GetAttributes(), a => a.Value == "push button");
            // Deactivating by value leaves that attribute out of SelectorString, and the other
            // attributes keep their order.
            model.ChangeActive("notepad.exe", false);
            Assert.Equal("<wnd title='Draft' /><ctrl name='Draft' role='push button' />", model.SelectorString);
        }

        [Fact]
        public void EditedSelectorIsCheckedOnTheScreenAndForVariablesWithoutValue()
        {
            var start = new DriverStart("<desktop><wnd app='notepad.exe'><ctrl name='OK' /></wnd></desktop>");
            // One variable has a value and one has a null value. Only the null one must be
            // reported as not defined.
            var resolver = new Resolver(new Dictionary<string, InternalPlaceholder> { ["app"] = new InternalPlaceholder("app", "notepad.exe", "String"), ["empty"] = new InternalPlaceholder("empty", null, "String") });
            // The callbacks do nothing; ValidateSelector is called directly.
            using var timer = new SelectorValidationTimer(() => null, (valid, highlightable, notDefined) => { }, null, resolver);

            var found = new UiElement();
            // The {{app}} placeholder resolves to the variable's value before the search, so the
            // window is found.
            Assert.True(timer.ValidateSelector(new Selector("<wnd app='{{app}}' /><ctrl name='OK' />"), found, out var none));
            Assert.Empty(none);
            // On success, the found node is written into the UiElement passed in.
            Assert.Same(start.Find("<ctrl name='OK' />"), ((UiPath.Core.Activities.IUiElement)found).uiNode);

            Assert.False(timer.ValidateSelector(new Selector("<wnd app='calc.exe' />"), new UiElement(), out _));
            Assert.False(timer.ValidateSelector(new Selector("<wnd app='{{empty}}' />"), new UiElement(), out var notDefined));
            Assert.Equal(new[] { "empty" }, notDefined);
        }

        /// <summary>
        /// Fixed variables and no arguments. The Update methods do nothing, so the dictionaries
        /// stay as given.
        /// </summary>
        private class Resolver : PlaceholderResolver
        {
            private readonly Dictionary<string, InternalPlaceholder> _variables;

            public Resolver(Dictionary<string, InternalPlaceholder> variables) => _variables = variables;

            public override Dictionary<string, InternalPlaceholder> GetVariables() => _variables;

            public override Dictionary<string, InternalPlaceholder> GetArguments() => new Dictionary<string, InternalPlaceholder>();

            public override void UpdateVariables()
            {
            }

            public override void UpdateArguments()
            {
            }
        }
    }
}
