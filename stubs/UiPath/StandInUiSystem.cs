// Stand-in for the native automation driver's system object (the driver's COM server is not here).
// It holds the desktop, whose windows come from a screen file (see UiFactory); starting an
// application records the command and answers with the desktop's window that matches the selector;
// starting a browser adds a page of it to the desktop.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace UiPath
{
    public class StandInUiSystem : IUiSystem, IUiNodeEvents_Event, IDisposable
    {
        private static readonly string[] s_browserPrograms = { null, "iexplore.exe", "firefox.exe", "chrome.exe", "msedge.exe" };

        private readonly List<string> _startedCommands = new List<string>();

        public StandInUiSystem(StandInUiNode desktop)
        {
            Desktop = desktop;
        }

        public event IUiNodeEvents_CancelEventHandler Cancel;

        public StandInUiNode Desktop { get; }

        /// <summary>
        /// Each start as the driver gets it: the file path, then the arguments after a tab, then
        /// the flags after a tab.
        /// </summary>
        public IReadOnlyList<string> StartedCommands => _startedCommands;

        public bool IsReleased { get; private set; }

        /// <summary>
        /// The SAP connectivity SDK that SAP GUI is reached through; null for direct access.
        /// </summary>
        public object SapSdk { get; private set; }

        /// <summary>
        /// The desktop takes the attributes, bounds and windows of the screen's root element (see
        /// StandInUiNode.FromXml) in place of the ones it had.
        /// </summary>
        public void LoadScreen(XElement screen)
        {
            Desktop.Load(screen);
        }

        public UiNode StartInteractiveApplication(string bstrSelector, string bstrFilePath, string bstrArguments, StartApplicationFlags flags)
        {
            _startedCommands.Add(bstrFilePath + "\t" + bstrArguments + "\t" + flags);
            return Desktop.FromSelector(bstrSelector);
        }

        /// <summary>
        /// A page of the browser (its program by the browser's value: Internet Explorer, Firefox,
        /// Chrome, Edge; else Chrome) at the URL, as a new window of the desktop.
        /// </summary>
        public UiNode StartBrowser(string bstrSelector, string bstrURL, string bstrArguments, UiBrowserName browserType, int timeoutMs, UiBrowserFlags browserFlags)
        {
            var program = (int)browserType > 0 && (int)browserType < s_browserPrograms.Length ? s_browserPrograms[(int)browserType] : "chrome.exe";
            var page = new StandInUiNode("html", new Dictionary<string, string> { ["app"] = program, ["url"] = bstrURL, ["title"] = string.Empty }, Desktop.Bounds);
            Desktop.Add(page);
            return page;
        }

        public void SapSdkSetDirectAccess()
        {
            SapSdk = null;
        }

        public void SapSdkSetIndirectAccess(object sapWinGuiSdk)
        {
            SapSdk = sapWinGuiSdk;
        }

        public void Dispose()
        {
            IsReleased = true;
        }
    }
}
