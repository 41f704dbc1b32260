using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// One tag of a selector, such as &lt;wnd app='notepad.exe' /&gt;: its name and its attributes in order.
    /// </summary>
    public class SelectorTagModel
    {
        private const string MatchingPrefix = "matching";
        private const string FuzzyLevelPrefix = "fuzzylevel";

        public SelectorTagModel(string tag)
        {
            Tag = tag;
        }

        public string Tag { get; }

        public List<SelectorTagAttributeModel> Attributes { get; } = new();

        /// <summary>
        /// The plain attribute of that name, without a prefix.
        /// </summary>
        public SelectorTagAttributeModel FindAttribute(string name) =>
            Attributes.FirstOrDefault(a => string.IsNullOrEmpty(a.Prefix) && string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// The value of the plain attribute of that name, null when the tag has none.
        /// </summary>
        public string GetAttribute(string name) => FindAttribute(name)?.Value;

        /// <summary>
        /// Whether the tag has an attribute of that name, with or without a prefix.
        /// </summary>
        public bool Contains(string name) => Attributes.Any(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));

        public void AddAttribute(string name, string value) => AddAttribute(name, null, value);

        /// <summary>
        /// Sets the attribute of that name and prefix, adding it when the tag has none.
        /// </summary>
        public void AddAttribute(string name, string prefix, string value)
        {
            var attribute = Attributes.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase)
                && string.Equals(a.Prefix ?? string.Empty, prefix ?? string.Empty, StringComparison.OrdinalIgnoreCase));
            if (attribute != null)
            {
                attribute.Value = value;
                return;
            }

            Attributes.Add(new SelectorTagAttributeModel(name, prefix, value));
        }

        public void AddFuzzyAttribute(string name, string value, double fuzzyLevel)
        {
            AddAttribute(name, value);
            AddAttribute(name, MatchingPrefix, "fuzzy");
            AddAttribute(name, FuzzyLevelPrefix, fuzzyLevel.ToString(CultureInfo.InvariantCulture));
        }

        public void AddRegexAttribute(string name, string value)
        {
            AddAttribute(name, value);
            AddAttribute(name, MatchingPrefix, "regex");
        }

        /// <summary>
        /// Removes the attribute and every attribute that qualifies it.
        /// </summary>
        public void RemoveAttribute(string name) =>
            RemoveAttributes(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));

        public void RemoveAttribute(SelectorTagAttributeModel attribute) => Attributes.Remove(attribute);

        public void RemoveAttributes(Func<SelectorTagAttributeModel, bool> predicate) => Attributes.RemoveAll(a => predicate(a));

        public SelectorTagModel Clone()
        {
            var clone = new SelectorTagModel(Tag);
            clone.Attributes.AddRange(Attributes.Select(a => a.Clone()));
            return clone;
        }

        /// <summary>
        /// The tag's text, such as &lt;ctrl name='OK' /&gt;.
        /// </summary>
        public string ToXml()
        {
            var xml = new System.Text.StringBuilder("<").Append(Tag);
            foreach (var attribute in Attributes)
            {
                xml.Append(' ');
                if (!string.IsNullOrEmpty(attribute.Prefix))
                {
                    xml.Append(attribute.Prefix).Append(':');
                }
                xml.Append(attribute.Name).Append("='").Append(System.Security.SecurityElement.Escape(attribute.Value ?? string.Empty)).Append('\'');
            }
            return xml.Append(" />").ToString();
        }
    }
}
