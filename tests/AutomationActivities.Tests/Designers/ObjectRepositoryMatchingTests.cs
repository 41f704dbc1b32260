using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AutomationActivities.Tests.AutomationCore;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Designers
{
    public class ObjectRepositoryMatchingTests
    {
        /// <summary>
        /// Records each launch instead of starting a process. Every launch reports success, and no
        /// process version is ever known.
        /// </summary>
        private class RecordingProcessService : IProcessService
        {
            public List<(string File, string Arguments)> Launched { get; } = new();

            public bool LaunchProcess(string filePath, string arguments = null)
            {
                Launched.Add((filePath, arguments));
                return true;
            }

            public string GetCurrentProcess() => "studio";

            public bool TryGetProcessVersion(int processId, out string productVersion)
            {
                productVersion = null;
                return false;
            }
        }

        /// <summary>
        /// A screen without a title stands for any window of its application. A screen of another
        /// application never matches, even when its title pattern would.
        /// </summary>
        [Theory]
        [InlineData("<wnd app='notepad.exe' title='* - Notepad' />", true)]
        [InlineData("<wnd app='notepad.exe' title='Untitled - Notepad' />", true)]
        [InlineData("<wnd app='notepad.exe' title='Settings' />", false)]
        [InlineData("<wnd app='wordpad.exe' title='* - Notepad' />", false)]
        [InlineData("<wnd app='notepad.exe' />", true)]
        public void AScreenStandsForAWindowOfItsApplicationWhoseTitleItsTitleMatches(string screenSelector, bool expected)
        {
            // No driver service is given. With no indicated window, only the selectors are
            // compared.
            var matching = new ObjectRepositoryMatchingService(null, new SelectorService(), null, null);

            var isMatch = matching.IsScreenMatch(new TargetAppModel { Selector = screenSelector }, "<wnd app='notepad.exe' title='Untitled - Notepad' />", null);

            Assert.Equal(expected, isMatch);
        }

        [Fact]
        public void WithTheIndicatedWindowAScreenStandsForItWhenItsSelectorFindsIt()
        {
            var start = new DriverStart("<desktop><wnd app='notepad.exe' title='Untitled - Notepad' /><wnd app='notepad.exe' title='Settings' /></desktop>");
            var matching = new ObjectRepositoryMatchingService(RuntimeServiceResolver.Get<IDriverService>(), new SelectorService(), null, null);
            // The indicated window is Settings, not the window the first selector describes. The
            // screen's selector must find that node.
            var settings = new UiNodeX(start.Find("<wnd title='Settings' />"));

            Assert.True(matching.IsScreenMatch(new TargetAppModel { Selector = "<wnd app='notepad.exe' title='Set*' />" }, null, settings));
            // '* - Notepad' finds the other window, not the indicated one, so it does not match.
            Assert.False(matching.IsScreenMatch(new TargetAppModel { Selector = "<wnd app='notepad.exe' title='* - Notepad' />" }, null, settings));
        }

        [Fact]
        public void ACardOpensItsPageInTheBrowserOrStartsTheApplicationItsSelectorNames()
        {
            var processes = new RecordingProcessService();
            var open = new OpenApplicationService(processes, new SelectorService(), null, null, null);

            // A browser card launches its Url with no arguments. A card without a file path
            // launches the application its selector names, with its Arguments. A FilePath wins
            // over the selector's application.
            open.Launch(new TargetAppModel { BrowserType = NBrowserType.Chrome, Url = "https://example.com", Selector = "<html app='chrome.exe' />" });
            open.Launch(new TargetAppModel { Selector = "<wnd app='notepad.exe' />", Arguments = "notes.txt" });
            open.Launch(new TargetAppModel { FilePath = @"C:\tools\app.exe", Selector = "<wnd app='other.exe' />" });

            // Launches are compared in the order they were made.
            Assert.Equal(new[] { ("https://example.com", (string)null), ("notepad.exe", "notes.txt"), (@"C:\tools\app.exe", (string)null) }, processes.Launched);
        }
    
        [Fact]
        public async Task TheFirstLookFindsTheOpenWindowAndOpensNothingUnasked()
        {
            var start = new DriverStart();
            var processes = new RecordingProcessService();
            var open = new OpenApplicationService(processes, new SelectorService(), null, RuntimeServiceResolver.Get<IDriverAsyncService>(), null);

            // OpenAsync reports whether the window is found. The open Notepad gives true; calc.exe
            // is not running and gives false. Neither call launches anything, even with a FilePath
            // and OpenIfNotOpen.
            Assert.True(await open.OpenAsync(new TargetAppModel { Selector = start.Selector, OpenMode = NAppOpenMode.OpenIfNotOpen }, CancellationToken.None));
            Assert.False(await open.OpenAsync(new TargetAppModel { Selector = "<wnd app='calc.exe' />", FilePath = "calc.exe", OpenMode = NAppOpenMode.OpenIfNotOpen }, CancellationToken.None));

            Assert.Empty(processes.Launched);
        }
    }
}
