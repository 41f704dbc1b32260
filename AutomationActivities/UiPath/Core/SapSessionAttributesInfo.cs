using System.Collections.Generic;

namespace UiPath.Core
{
    /// <summary>
    /// A change of the watched attributes of a SAP session: the session it came from and the
    /// attributes with their new values.
    /// </summary>
    public class SapSessionAttributesInfo
    {
        public string SourceSession { get; set; }

        public IDictionary<string, object> Attributes { get; set; }
    }
}
