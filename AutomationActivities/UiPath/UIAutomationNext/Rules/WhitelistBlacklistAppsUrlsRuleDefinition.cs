using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UiPath.UIAutomationNext.Rules
{
    /// <summary>
    /// The allow and block lists of applications and URLs of rule UX-SEC-010, read from the rule's
    /// parameters: blacklistApps, whitelistApps, blacklistUrls and whitelistUrls, each a list of
    /// names or patterns (* for any text) separated by commas, semicolons or new lines. A value is
    /// rejected when a block list matches it, or when an allow list is set and does not match it.
    /// </summary>
    internal class WhitelistBlacklistAppsUrlsRuleDefinition
    {
        private static readonly char[] s_separators = { ',', ';', '\r', '\n' };

        private readonly string[] _blacklistApps;
        private readonly string[] _whitelistApps;
        private readonly string[] _blacklistUrls;
        private readonly string[] _whitelistUrls;

        public WhitelistBlacklistAppsUrlsRuleDefinition(Func<string, string> getParameter)
        {
            _blacklistApps = Split(getParameter("blacklistApps"));
            _whitelistApps = Split(getParameter("whitelistApps"));
            _blacklistUrls = Split(getParameter("blacklistUrls"));
            _whitelistUrls = Split(getParameter("whitelistUrls"));
        }

        public bool HasAppFilters => _blacklistApps.Length > 0 || _whitelistApps.Length > 0;

        public bool HasUrlFilters => _blacklistUrls.Length > 0 || _whitelistUrls.Length > 0;

        public bool HasFilters => HasAppFilters || HasUrlFilters;

        /// <summary>
        /// An application is named by its file name; a path or a missing ".exe" makes no difference. No application is valid.
        /// </summary>
        public bool IsValidApplication(string application)
        {
            if (string.IsNullOrWhiteSpace(application))
            {
                return true;
            }

            var fileName = Path.GetFileName(application.Trim().Trim('"'));
            var names = new[] { fileName, Path.GetFileNameWithoutExtension(fileName) };
            bool Matches(string pattern) => names.Any(n => IsMatch(pattern, n) || IsMatch(Path.GetFileNameWithoutExtension(pattern), n));
            return IsAllowed(_blacklistApps, _whitelistApps, Matches);
        }

        /// <summary>
        /// A pattern with no * matches the URL's host and its subdomains, or the start of the URL. No URL is valid.
        /// </summary>
        public bool IsValidUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return true;
            }

            url = url.Trim().Trim('"');
            var host = Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri.Host
                : Uri.TryCreate("http://" + url, UriKind.Absolute, out uri) ? uri.Host : url;
            bool Matches(string pattern) => pattern.Contains('*')
                ? IsMatch(pattern, url)
                : host.Equals(pattern, StringComparison.OrdinalIgnoreCase)
                  || host.EndsWith("." + pattern, StringComparison.OrdinalIgnoreCase)
                  || url.StartsWith(pattern, StringComparison.OrdinalIgnoreCase);
            return IsAllowed(_blacklistUrls, _whitelistUrls, Matches);
        }

        private static bool IsAllowed(string[] blacklist, string[] whitelist, Func<string, bool> matches) =>
            !blacklist.Any(matches) && (whitelist.Length == 0 || whitelist.Any(matches));

        private static bool IsMatch(string pattern, string value) =>
            Regex.IsMatch(value, "^" + Regex.Escape(pattern).Replace("\\*", ".*") + "$", RegexOptions.IgnoreCase);

        private static string[] Split(string list) =>
            (list ?? string.Empty).Split(s_separators, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.Trim())
                .Where(s => s.Length > 0)
                .ToArray();
    }
}
