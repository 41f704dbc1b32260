using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UiPath.Core.Activities.Selectors;

namespace UiPath.Core
{
    /// <summary>
    /// A selector: the path of tags, each with attributes, that finds a UI element, written as
    /// &lt;wnd app='notepad.exe' /&gt;&lt;ctrl name='Text Editor' /&gt;. A selector whose first tag is
    /// a window or a page (wnd, html) is top-level: it finds its element from the desktop; any other
    /// is relative to an element found before.
    /// </summary>
    public class Selector
    {
        private static readonly Regex s_tag = new Regex(@"<\s*([\w:.-]+)((?:\s+[\w:.-]+\s*=\s*(?:'[^']*'|""[^""]*""))*)\s*/?\s*>");
        private static readonly Regex s_attribute = new Regex(@"([\w:.-]+)\s*=\s*(?:'([^']*)'|""([^""]*)"")");
        private static readonly Regex s_placeholder = new Regex(@"\{\{[^{}]+\}\}");
        private static readonly string[] s_topLevelTags = { "wnd", "html" };
        private static readonly string[] s_remoteDesktopApps = { "mstsc.exe", "wfica32.exe" };

        private readonly List<SelectorTag> _tags;
        private bool _isTopLevel;

        public Selector() : this(string.Empty)
        {
        }

        public Selector(string selector)
        {
            _tags = s_tag.Matches(selector ?? string.Empty).Cast<Match>()
                .Select(m => new SelectorTag(m.Groups[1].Value, s_attribute.Matches(m.Groups[2].Value).Cast<Match>()
                    .Select(a => new SelectorAttribute(a.Groups[1].Value, Unescape(a.Groups[2].Success ? a.Groups[2].Value : a.Groups[3].Value)))))
                .ToList();
            _isTopLevel = _tags.Count > 0 && s_topLevelTags.Contains(_tags[0].Name, StringComparer.OrdinalIgnoreCase);
        }

        private Selector(IEnumerable<SelectorTag> tags, bool isTopLevel)
        {
            _tags = tags.ToList();
            _isTopLevel = isTopLevel;
        }

        public IReadOnlyList<SelectorTag> GetTags() => _tags;

        /// <summary>
        /// A selector made of the given tags, top-level when its first tag is a top-level one.
        /// </summary>
        internal static Selector FromTags(IEnumerable<SelectorTag> tags)
        {
            var list = tags.ToList();
            return new Selector(list, list.Count > 0 && s_topLevelTags.Contains(list[0].Name, StringComparer.OrdinalIgnoreCase));
        }

        public bool IsTopLevel() => _isTopLevel;

        public Selector SetIsTopLevel(bool isTopLevel)
        {
            _isTopLevel = isTopLevel;
            return this;
        }

        /// <summary>
        /// A top-level selector of a remote desktop client window, whose elements lie in another machine.
        /// </summary>
        public bool IsRemoteDesktopTopLevel()
        {
            var app = _isTopLevel ? _tags[0].GetAttributeValue("app") : null;
            return app != null && s_remoteDesktopApps.Contains(app, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Appends the tags of the other selector to this one, which it gives back.
        /// </summary>
        public Selector Concat(Selector other)
        {
            _tags.AddRange(other._tags.Select(t => t.Clone()));
            return this;
        }

        public Selector Clone() => new Selector(_tags.Select(t => t.Clone()), _isTopLevel);

        /// <summary>The selector as it is written.</summary>
        public string Text => ToString();

        public override string ToString() => ToString(SelectorSerializationFlags.IncludePlaceholders | SelectorSerializationFlags.IncludeDefaultValues);

        public string ToString(SelectorSerializationFlags flags)
        {
            var text = new StringBuilder();
            foreach (var tag in _tags)
            {
                text.Append('<').Append(tag.Name);
                foreach (var attribute in tag.GetAttributes().Where(a => a.IsActive()))
                {
                    var value = attribute.GetValue() ?? string.Empty;
                    if (!flags.HasFlag(SelectorSerializationFlags.IncludePlaceholders) && s_placeholder.IsMatch(value))
                        continue;
                    if (!flags.HasFlag(SelectorSerializationFlags.IncludeDefaultValues) && value.Length == 0)
                        continue;

                    text.Append(' ').Append(attribute.GetName()).Append("='").Append(Escape(value)).Append('\'');
                }

                text.Append(" />");
            }

            return text.ToString();
        }

        private static string Escape(string value) =>
            value.Replace("&", "&amp;").Replace("'", "&apos;").Replace("<", "&lt;").Replace(">", "&gt;");

        private static string Unescape(string value) =>
            value.Replace("&apos;", "'").Replace("&quot;", "\"").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&");
    }
}
