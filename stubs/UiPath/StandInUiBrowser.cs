// Stand-in for the native automation driver's browser object (the driver's COM server is not here):
// the browser of a page of the stand-in desktop (a top html element). Navigating sets the page's url,
// with a history for back, forward and home; closing removes the page, and its window when that holds
// no other page; a tab adds a page beside it. It has no debugger or network of its own: attaching the
// debugger and monitoring web requests do nothing, and no request is ever in flight. It also answers
// whether the page is blocked by a dialog, and keeps the page's session data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UiPath
{
    public class StandInUiBrowser : IUiBrowser, UiBrowserBlockedByDialogResult
    {
        private static readonly string[] s_dialogRoles = { "alert", "dialog" };

        private readonly StandInUiNode _page;
        private readonly StandInUiNode _desktop;
        private readonly List<string> _history = new List<string>();
        private int _current;

        public StandInUiBrowser(StandInUiNode page)
        {
            _page = page;
            _desktop = page.Desktop();
            _history.Add(page.Get("url") as string);
        }

        /// <summary>
        /// The JSON of the session data that the page was last given; null when none.
        /// </summary>
        public string SessionData { get; set; }

        /// <summary>
        /// Whether the page holds an element whose role is alert or dialog.
        /// </summary>
        public bool IsBlocked => _page.Descendants().Any(node => s_dialogRoles.Contains((node.Get("role") as string)?.ToLowerInvariant()));

        /// <summary>
        /// The page goes to the URL; the pages after the current one leave the history.
        /// </summary>
        public IUiBrowser Navigate(string url)
        {
            _history.RemoveRange(_current + 1, _history.Count - _current - 1);
            _history.Add(url);
            return Show(_history.Count - 1);
        }

        /// <summary>
        /// The page goes to its home page: the URL it had when its browser was first asked for.
        /// </summary>
        public IUiBrowser GoHome() => Navigate(_history[0]);

        public IUiBrowser GoBack() => Show(Math.Max(_current - 1, 0));

        public IUiBrowser GoForward() => Show(Math.Min(_current + 1, _history.Count - 1));

        public IUiBrowser Refresh() => this;

        public IUiBrowser Stop() => this;

        public IUiBrowser WaitPage(int timeout) => this;

        public IUiBrowser Activate() => this;

        public IUiBrowser Close()
        {
            var window = (StandInUiNode)_page.TopParent();
            _page.Remove();
            if (!window.IsEqual(_page) && !window.Children.Any(child => child.Tag == _page.Tag))
            {
                window.Remove();
            }

            return this;
        }

        /// <summary>
        /// A new page of the same application at the URL, beside this one (in its window, or on the
        /// desktop); its browser is given back.
        /// </summary>
        public IUiBrowser OpenTab(string url)
        {
            var tab = new StandInUiNode(_page.Tag, new Dictionary<string, string> { ["app"] = _page.Get("app") as string, ["url"] = url, ["title"] = string.Empty }, _page.Bounds);
            _page.ParentNode.Add(tab);
            return tab.GetBrowser();
        }

        public bool IsBrowserRunning() => _page.Desktop().IsEqual(_desktop);

        public bool IsBrowserExtensionInstalled() => true;

        public bool SupportsDebugger() => true;

        public IUiBrowser AttachDebugger() => this;

        public IUiBrowser DetachDebugger() => this;

        public bool StartWebRequestMonitoring() => true;

        public bool HasAnyWebRequestsInFlight() => false;

        public void StopWebRequestMonitoring()
        {
        }

        public string TakeScreenShotFullPage(UiWebScreenShotFormat format, int waitForPageLoad) => _page.TakeWebScreenShot(format);

        private IUiBrowser Show(int index)
        {
            _current = index;
            _page.Set("url", _history[index]);
            return this;
        }
    }
}
