using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Reads selectors written as XML fragments, one tag per level: &lt;wnd app='notepad.exe'
    /// title='*Notepad' /&gt;&lt;ctrl name='Text Editor' role='editable text' /&gt;. An attribute may
    /// carry a prefix, as in matching:title='regex', that tells how its value is matched.
    /// </summary>
    internal class SelectorService : ISelectorService
    {
        private const string AppAttribute = "app";
        private const string TitleAttribute = "title";
        private const string TextAttribute = "text";
        /// <summary>
        /// A fuzzy selector checks the element's text with two attributes of its last tag: the text
        /// under this prefix and the method it is read by under the next.
        /// </summary>
        private const string CheckPrefix = "check";
        private const string CheckMethodPrefix = "checkmethod";
        private const string MatchingPrefix = "matching";
        private const string FuzzyLevelPrefix = "fuzzylevel";
        private const double DefaultFuzzyLevel = 0.5;

        private static readonly Regex s_tag = new Regex(@"\G\s*<\s*([\w:.-]+)((?:\s+[\w:.-]+\s*=\s*(?:'[^']*'|""[^""]*""))*)\s*/?\s*>\s*", RegexOptions.Compiled);
        private static readonly Regex s_attribute = new Regex(@"([\w:.-]+)\s*=\s*(?:'([^']*)'|""([^""]*)"")", RegexOptions.Compiled);
        private static readonly string[] s_topLevelTags = { "wnd", "html" };
        private static readonly string[] s_remoteApps = { "mstsc.exe", "wfica32.exe", "cdviewer.exe", "vmware-view.exe", "msrdc.exe" };
        private static readonly string[] s_sapApps = { "saplogon.exe", "sapgui.exe" };
        private static readonly string[] s_cellRoles = { "cell", "gridcell", "table cell" };
        private static readonly Dictionary<string, NBrowserType> s_browserApps = new Dictionary<string, NBrowserType>(StringComparer.OrdinalIgnoreCase)
        {
            ["chrome.exe"] = NBrowserType.Chrome,
            ["firefox.exe"] = NBrowserType.Firefox,
            ["msedge.exe"] = NBrowserType.Edge,
            ["iexplore.exe"] = NBrowserType.IE,
        };

        /// <summary>
        /// The browser that a process runs, by its program name; None for any other program.
        /// </summary>
        public static NBrowserType GetBrowserTypeByExe(string processName) =>
            DriverApplicationService.GetExeName(processName) is { } exe && s_browserApps.TryGetValue(exe, out var browserType)
                ? browserType
                : NBrowserType.None;

        public static bool IsBrowserExe(string processName) => GetBrowserTypeByExe(processName) != NBrowserType.None;

        public SelectorModel Create(string selector)
        {
            if (!TryCreate(selector, out var model))
            {
                throw new ArgumentException($"Not a selector: {selector}", nameof(selector));
            }

            return model;
        }

        /// <summary>
        /// False for null, empty or blank text and for text that is not a run of selector tags.
        /// </summary>
        public bool TryCreate(string selector, out SelectorModel model)
        {
            model = null;
            if (string.IsNullOrWhiteSpace(selector))
            {
                return false;
            }

            var tags = new List<SelectorTagModel>();
            var position = 0;
            while (position < selector.Length)
            {
                var match = s_tag.Match(selector, position);
                if (!match.Success)
                {
                    return false;
                }

                var tag = new SelectorTagModel(match.Groups[1].Value);
                foreach (Match attribute in s_attribute.Matches(match.Groups[2].Value))
                {
                    var fullName = attribute.Groups[1].Value;
                    var separator = fullName.IndexOf(':');
                    var value = Unescape(attribute.Groups[2].Success ? attribute.Groups[2].Value : attribute.Groups[3].Value);
                    if (separator < 0)
                    {
                        tag.Attributes.Add(new SelectorTagAttributeModel(fullName, null, value));
                    }
                    else
                    {
                        tag.Attributes.Add(new SelectorTagAttributeModel(fullName.Substring(separator + 1), fullName.Substring(0, separator), value));
                    }
                }

                tags.Add(tag);
                position = match.Index + match.Length;
            }

            model = new SelectorModel(tags);
            return true;
        }

        public bool TryToXml(string selector, SelectorToXmlOptions options, out string xml)
        {
            xml = TryCreate(selector, out var model) ? model.ToXml(options) : null;
            return xml != null;
        }

        public NBrowserType GetBrowserType(string selector, bool allowPartialMatch = false)
        {
            var app = GetAppName(selector, false);
            if (string.IsNullOrEmpty(app))
            {
                return NBrowserType.None;
            }

            foreach (var browser in new[] { NBrowserType.Chrome, NBrowserType.Edge, NBrowserType.Firefox, NBrowserType.IE, NBrowserType.Safari })
            {
                var exe = browser.GetExeName();
                if (string.Equals(app, exe, StringComparison.OrdinalIgnoreCase))
                {
                    return browser;
                }

                // A wildcard app such as chrome* names the browser in part.
                if (allowPartialMatch && app.EndsWith("*", StringComparison.Ordinal)
                    && exe.StartsWith(app.TrimEnd('*'), StringComparison.OrdinalIgnoreCase))
                {
                    return browser;
                }
            }

            return NBrowserType.None;
        }

        public NBrowserType GetBrowserType(SelectorModel selector) => GetBrowserType(selector?.AsText);

        public string GetTitle(string selector) => TryCreate(selector, out var model) ? GetTitle(model) : null;

        public string GetTitle(SelectorModel selector) => GetTopTag(selector)?.GetAttribute(TitleAttribute);

        public string GetAppName(string selector, bool removeExtension)
        {
            var app = TryCreate(selector, out var model) ? GetTopTag(model)?.GetAttribute(AppAttribute) : null;
            return removeExtension && app != null ? Path.GetFileNameWithoutExtension(app) : app;
        }

        public bool TryGetApp(string selector, out string app)
        {
            app = GetAppName(selector, false);
            return !string.IsNullOrEmpty(app);
        }

        /// <summary>
        /// The top tags of both selectors hold the same attributes with the same values, in any
        /// order and any letter case.
        /// </summary>
        public bool IsSameParent(string selector, string otherSelector)
        {
            if (!TryCreate(selector, out var first) || !TryCreate(otherSelector, out var second))
            {
                return false;
            }

            return Describe(first.Tags[0]).SetEquals(Describe(second.Tags[0]));
        }

        public bool IsTopLevel(SelectorTagModel tag) =>
            tag != null && s_topLevelTags.Contains(tag.Tag, StringComparer.OrdinalIgnoreCase);

        public bool IsWnd(string selector) =>
            TryCreate(selector, out var model) && string.Equals(model.Tags.Last().Tag, "wnd", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The selector's application is a remote desktop or a remote application client, in which
        /// the elements of another machine show.
        /// </summary>
        public bool IsRemoteDesktopOrApplication(string selector) =>
            s_remoteApps.Contains(GetAppName(selector, false) ?? string.Empty, StringComparer.OrdinalIgnoreCase);

        public bool IsCell(string selector)
        {
            if (!TryCreate(selector, out var model))
            {
                return false;
            }
            var tag = model.Tags.Last();
            return s_cellRoles.Contains(tag.GetAttribute(UiNodeAttribute.Role.AttributeName) ?? string.Empty, StringComparer.OrdinalIgnoreCase)
                || string.Equals(tag.GetAttribute(UiNodeAttribute.HtmlTag.AttributeName), "td", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A simulated click needs the element in this machine: not in a remote desktop or remote
        /// application.
        /// </summary>
        public bool CanSimulateClick(string scopeSelector) => !IsRemoteDesktopOrApplication(scopeSelector);

        /// <summary>
        /// A simulated click lands at an offset from the element only in a web page, where the
        /// event carries the point.
        /// </summary>
        public bool CanSimulatePointOffset(string scopeSelector) =>
            TryCreate(scopeSelector, out var model) && string.Equals(model.Tags[0].Tag, "html", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// A selector of an SAP GUI window: its top tag is the window of SAP Logon or SAP GUI.
        /// </summary>
        public bool IsSAPSelectorValid(string selector) =>
            s_sapApps.Contains(GetAppName(selector, false) ?? string.Empty, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The selector of the SAP window that an SAP activity acts on through SAP GUI scripting:
        /// the window's own tag followed by the tag of the SAP session window.
        /// </summary>
        public string GetSAPEmbeddedSelector(string selector)
        {
            if (!TryCreate(selector, out var model))
            {
                return selector;
            }

            if (model.Tags.Any(t => string.Equals(t.Tag, "sap", StringComparison.OrdinalIgnoreCase)))
            {
                return model.AsText;
            }

            var embedded = new SelectorModel(new[] { model.Tags[0] });
            var sapTag = new SelectorTagModel("sap");
            sapTag.AddAttribute("id", "usr");
            embedded.Tags.Add(sapTag);
            return embedded.AsText;
        }

        /// <summary>
        /// Makes the top tag name the browser's executable; false when the selector is not read or
        /// the browser has no executable.
        /// </summary>
        public bool TryChangeBrowserType(string selector, NBrowserType browserType, ref string updatedSelector)
        {
            var exe = browserType.GetExeName();
            if (exe == null || !TryCreate(selector, out var model))
            {
                return false;
            }

            model.Tags[0].AddAttribute(AppAttribute, exe);
            updatedSelector = model.AsText;
            return true;
        }

        /// <summary>
        /// Every attribute of the last tag that is not yet matched another way is matched fuzzily.
        /// </summary>
        public SelectorModel ToFuzzySelector(string selector)
        {
            var model = Create(selector);
            var last = model.Tags.Last();
            foreach (var attribute in last.Attributes.Where(a => string.IsNullOrEmpty(a.Prefix)).ToList())
            {
                if (last.Attributes.Any(a => string.Equals(a.Prefix, MatchingPrefix, StringComparison.OrdinalIgnoreCase) && string.Equals(a.Name, attribute.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                last.AddFuzzyAttribute(attribute.Name, attribute.Value, DefaultFuzzyLevel);
            }

            return model;
        }

        /// <summary>
        /// The text that the selector's last tag checks and the method that reads it, with the
        /// selector left without the check; null when the selector checks no text.
        /// </summary>
        public FuzzySelectorResult GetFuzzyChecks(string selector)
        {
            if (!TryCreate(selector, out var model))
            {
                return null;
            }

            var last = model.Tags.Last();
            var text = FindPrefixed(last, CheckPrefix);
            if (text == null)
            {
                return null;
            }

            var method = FindPrefixed(last, CheckMethodPrefix);
            last.RemoveAttributes(a => string.Equals(a.Name, TextAttribute, StringComparison.OrdinalIgnoreCase)
                && (string.Equals(a.Prefix, CheckPrefix, StringComparison.OrdinalIgnoreCase) || string.Equals(a.Prefix, CheckMethodPrefix, StringComparison.OrdinalIgnoreCase)));
            var textMethod = Enum.TryParse(method?.Value, true, out GetTextMethod parsed) ? parsed : default;
            return new FuzzySelectorResult(model.AsText, textMethod, text.Value);
        }

        public SelectorModel UpdateFuzzyChecks(SelectorModel selector, GetTextMethod textMethod, string text)
        {
            var updated = new SelectorModel(selector.Tags);
            var last = updated.Tags.Last();
            last.AddAttribute(TextAttribute, CheckPrefix, text);
            last.AddAttribute(TextAttribute, CheckMethodPrefix, textMethod.ToString());
            return updated;
        }

        private static SelectorTagModel GetTopTag(SelectorModel selector) => selector?.Tags.FirstOrDefault();

        private static SelectorTagAttributeModel FindPrefixed(SelectorTagModel tag, string prefix) =>
            tag.Attributes.FirstOrDefault(a => string.Equals(a.Name, TextAttribute, StringComparison.OrdinalIgnoreCase)
                && string.Equals(a.Prefix, prefix, StringComparison.OrdinalIgnoreCase));

        private static HashSet<string> Describe(SelectorTagModel tag) =>
            new HashSet<string>(tag.Attributes.Select(a => $"{a.Prefix}:{a.Name}={a.Value}".ToLowerInvariant()).Append("<" + tag.Tag.ToLowerInvariant()));

        private static string Unescape(string value) =>
            value.Replace("&apos;", "'").Replace("&quot;", "\"").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&");
    }
}
