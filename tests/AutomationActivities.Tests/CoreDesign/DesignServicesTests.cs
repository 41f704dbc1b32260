using System.Collections.Generic;
using UiPath.Core;
using UiPath.Shared.Activities.Design.Services;
using UiPath.Shared.Activities.Services;
using UiPath.UIAutomationCore.UiExplorer;
using Xunit;

namespace AutomationActivities.Tests.CoreDesign
{
    public class DesignServicesTests
    {
        [Fact]
        public void FlagsAreReadFromAndWrittenToTheProjectLanguage()
        {
            var service = new FlaggedEnumService();
            // 3 is Alt | Ctrl and 6 is Ctrl | Shift. VB 'Or' and '|' are both read, with or
            // without the namespace, and member names ignore case ('shift').
            Assert.Equal(3, service.ParseExpression(typeof(KeyModifiers), "UiPath.Core.KeyModifiers.Alt Or KeyModifiers.Ctrl"));
            Assert.Equal(6, service.ParseExpression(typeof(KeyModifiers), "KeyModifiers.Ctrl | KeyModifiers.shift"));
            // One unknown member makes the whole expression unreadable, and a blank text does too.
            Assert.Null(service.ParseExpression(typeof(KeyModifiers), "KeyModifiers.Alt Or KeyModifiers.Meta"));
            Assert.Null(service.ParseExpression(typeof(KeyModifiers), " "));

            try
            {
                // The project language is static, so each setting here is undone in finally.
                ArgumentFactoryHelper.SetProjectLanguage(1);
                Assert.Equal("UiPath.Core.KeyModifiers.Alt | UiPath.Core.KeyModifiers.Shift",
                    service.GetExpressionTextFromLiteral(typeof(KeyModifiers), KeyModifiers.Alt | KeyModifiers.Shift));

                // Set to 7, the language must read as VB. None is then written as its qualified
                // name, with no operator.
                ArgumentFactoryHelper.SetProjectLanguage(7);
                Assert.Equal(Language.VB, ArgumentFactoryHelper.ProjectLanguage);
                Assert.Equal("UiPath.Core.KeyModifiers.None", service.GetExpressionTextFromLiteral(typeof(KeyModifiers), KeyModifiers.None));
            }
            finally
            {
                // Restores 0 so that the static setting does not leak into other tests.
                ArgumentFactoryHelper.SetProjectLanguage(0);
            }
        }

        [Fact]
        public void PlaceholdersResolveFromVariablesThenArgumentsAndTheMissingOnesAreReported()
        {
            // 'title' is in both sets and the variable wins. 'empty' has a null value, so it
            // counts as not defined.
            var resolver = new FixedResolver(
                new Dictionary<string, InternalPlaceholder> { ["title"] = new InternalPlaceholder("title", "Untitled", "String"), ["empty"] = new InternalPlaceholder("empty", null, "String") },
                new Dictionary<string, InternalPlaceholder> { ["title"] = new InternalPlaceholder("title", "ignored", "String"), ["index"] = new InternalPlaceholder("index", 2, "Int32") });

            // Spaces inside the braces are ignored ('{{ index }}'), and the Int32 2 is written as
            // '2'.
            var text = resolver.ResolveProperties("<wnd title='{{title}}' /><ctrl idx='{{ index }}' name='{{empty}}' id='{{none}}' />", out var notDefined);

            Assert.Equal("<wnd title='Untitled' /><ctrl idx='2' name='{{empty}}' id='{{none}}' />", text);
            // Unresolved names are listed in the order they occur in the text and are left in the
            // text unchanged.
            Assert.Equal(new[] { "empty", "none" }, notDefined);
            Assert.True(resolver.Exists("index"));
            // A name starting with a digit is not valid.
            Assert.False(resolver.IsValidName("2nd"));
        }

        /// <summary>
        /// Answers with the given dictionaries only. The Update methods do nothing, so the sets are
        /// never replaced.
        /// </summary>
        private class FixedResolver : PlaceholderResolver
        {
            private readonly Dictionary<string, InternalPlaceholder> _variables;
            private readonly Dictionary<string, InternalPlaceholder> _arguments;

            public FixedResolver(Dictionary<string, InternalPlaceholder> variables, Dictionary<string, InternalPlaceholder> arguments)
            {
                _variables = variables;
                _arguments = arguments;
            }

            public override Dictionary<string, InternalPlaceholder> GetVariables() => _variables;

            public override Dictionary<string, InternalPlaceholder> GetArguments() => _arguments;

            public override void UpdateVariables()
            {
            }

            public override void UpdateArguments()
            {
            }
        }
    }
}
