using System.Globalization;
using UiPath.Explorer;
using Xunit;

namespace AutomationActivities.Tests.Explorer
{
    public class LanguageResolverTests
    {
        [Fact]
        public void UnsupportedOrMissingLanguageFallsBackToEnglish()
        {
            // No satellite assembly ships, so neither the variable's language nor the current
            // culture is available: the resolver ends at English, also when reading the variable throws.
            Assert.Equal("en", new LanguageResolver(() => "de-DE").GetPreferredLanguage().Name);
            Assert.Equal("en", new LanguageResolver(() => "xx-not-a-culture").GetPreferredLanguage().Name);
            Assert.Equal("en", new LanguageResolver(() => throw new System.InvalidOperationException()).GetPreferredLanguage().Name);
        }
    }
}
