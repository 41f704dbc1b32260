using System.Collections.Generic;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// One element of an ancestry: its selector tag, whether the selector holds that tag, the
    /// attributes it has beside the tag's and the driver's node.
    /// </summary>
    internal class NodeInfo
    {
        public SelectorInfo SelectorInfo { get; set; }

        public bool IsInSelector { get; set; }

        public Dictionary<string, string> OtherAttributes { get; set; } = new Dictionary<string, string>();

        public UiNode UiNodeObj { get; set; }
    }
}
