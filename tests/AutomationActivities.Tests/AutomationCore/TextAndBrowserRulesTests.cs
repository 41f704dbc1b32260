using System;
using System.IO;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using Xunit;

namespace AutomationActivities.Tests.AutomationCore
{
    public class TextAndBrowserRulesTests
    {
        [Fact]
        public void LongTargetTextIsCutAtItsLastSeparatorAndKeptSafeForXaml()
        {
            // The text has 145 characters. A cut at 100 would fall among the b's, so the text is
            // cut back to its last space, leaving the 95 a's.
            var text = new string('a', 95) + " " + new string('b', 50);

            Assert.Equal(new string('a', 95), TextHelper.FormatTargetText(text));
            // With no separator, the text is cut at exactly 100 characters.
            Assert.Equal(new string('c', 100), TextHelper.FormatTargetText(new string('c', 150)));
            // The text is trimmed. A leading "{" gets the "{}" escape so that XAML does not read
            // the text as a markup extension.
            Assert.Equal("{}{Binding}", TextHelper.FormatTargetText("  {Binding} "));
            // A display name set on the activity is left to its serializer to escape.
            Assert.Equal("{Binding}", TextHelper.FormatTargetText("  {Binding} ", true));
            Assert.Null(TextHelper.FormatTargetText(null));
        }

        [Fact]
        public void AUserDataFolderBecomesTheSwitchOfItsBrowser()
        {
            // Chrome takes --user-data-dir and Firefox takes -profile, each with the folder in
            // quotes. The default folder gives no switch at all.
            Assert.Equal("--user-data-dir=\"C:\\A B\"", BrowserUserDataFolderMode.CustomFolder.GetCmdLineArguments(NBrowserType.Chrome, @"C:\A B"));
            Assert.Equal("-profile \"C:\\A B\"", BrowserUserDataFolderMode.CustomFolder.GetCmdLineArguments(NBrowserType.Firefox, @"C:\A B"));
            Assert.Equal(string.Empty, BrowserUserDataFolderMode.DefaultFolder.GetCmdLineArguments(NBrowserType.Chrome, @"C:\A B"));

            // With no folder given, a folder per browser under local application data is used.
            var ownFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UiPath", "PIP Browser Profiles", "Chrome");
            Assert.Equal("--user-data-dir=\"" + ownFolder + "\"", BrowserUserDataFolderMode.CustomFolder.GetCmdLineArguments(NBrowserType.Chrome, null));
        }
    }
}
