using System.Collections.Generic;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// The selector tag of an ancestry element, as XML and as its attributes.
    /// </summary>
    internal class SelectorInfo
    {
        public string XmlString { get; set; }

        public Dictionary<string, string> Attributes { get; set; } = new Dictionary<string, string>();
    }
}
