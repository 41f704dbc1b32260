using System.Linq;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using Xunit;

namespace AutomationActivities.Tests.Designers
{
    public class VariablesTests
    {
        [Fact]
        public void VariablesAddedInAnEditorAreRenamedAndOfferedToSelectors()
        {
            // A wizard without a workflow keeps the variables that the selector editor adds.
            var provider = new DetachedVariablesProvider();
            provider.AddVariables(new[]
            {
                new VariableInfo("title", "Inbox", typeof(string)),
                new VariableInfo("row", 3, "Int32"),
                new VariableInfo("flag", true, typeof(bool)),
                new VariableInfo("url", null, typeof(string), VariableType.InArgument),
            });

            // A rename keeps the type and default; the old name no longer resolves.
            provider.UpdateVariableName("title", "windowTitle");
            provider.UpdateVariableDefaultValue("row", 4);

            Assert.False(provider.TryGetVariable("title", out _));
            Assert.True(provider.TryGetVariable("windowTitle", out var renamed));
            Assert.Equal(typeof(string), renamed.Type);
            Assert.Equal("Inbox", renamed.DefaultValue);
            Assert.True(provider.TryGetDefaultVariableValueAsObject("row", out var row));
            Assert.Equal(4, row);
            // The bool variable is not offered to selectors. Names are sorted because the
            // provider's order is not part of the rule.
            Assert.Equal(new[] { "row", "url", "windowTitle" }, provider.GetSelectableVariables().Select(v => v.Name).OrderBy(n => n));
            Assert.Equal(new[] { "url" }, provider.Arguments.Select(v => v.Name));
        }

        [Fact]
        public void NamesAndTypedValuesAreChecked()
        {
            var provider = new DetachedVariablesProvider();
            // A name may hold digits and underscores, but may not start with a digit or contain a
            // space.
            Assert.True(provider.IsValidVariableName("row_2"));
            Assert.False(provider.IsValidVariableName("2row"));
            Assert.False(provider.IsValidVariableName("a b"));

            // A variable that came from the web editor names its type in lower case.
            var fromEditor = new VariableInfo("row", null, "int32", VariableType.Variable);
            // The lower-case type name still resolves. "12" comes back as an int 12; text that is
            // not a number fails instead of throwing.
            Assert.True(fromEditor.TryConvertToVariableType("12", out var value));
            Assert.Equal(12, value);
            Assert.False(fromEditor.TryConvertToVariableType("twelve", out _));
        }
    }
}
