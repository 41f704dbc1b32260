using System.Collections.Generic;
using System.Linq;

namespace UiPath.Core.Activities.Selectors
{
    /// <summary>
    /// One tag of a selector, such as &lt;wnd app='notepad.exe' /&gt;: its name and attributes in order.
    /// </summary>
    public class SelectorTag
    {
        private readonly List<SelectorAttribute> _attributes;

        public SelectorTag(string name, IEnumerable<SelectorAttribute> attributes)
        {
            Name = name;
            _attributes = attributes.ToList();
        }

        public string Name { get; }

        public IReadOnlyList<SelectorAttribute> GetAttributes() => _attributes;

        /// <summary>
        /// The value of the named attribute, or null when the tag has none.
        /// </summary>
        public string GetAttributeValue(string name) => _attributes.FirstOrDefault(a => a.GetName() == name)?.GetValue();

        public SelectorTag Clone() => new SelectorTag(Name, _attributes.Select(a => a.Clone()));
    }
}
