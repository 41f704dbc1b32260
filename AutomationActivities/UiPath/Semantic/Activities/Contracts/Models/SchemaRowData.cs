using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Contracts.Models
{
    /// <summary>
    /// Represents a row in a table extracted from an application.
    /// </summary>
    public class SchemaRowData
    {
        /// <summary>
        /// The sequence is stored as given, so a lazy sequence is evaluated again each time
        /// Elements is enumerated.
        /// </summary>
        internal SchemaRowData(IEnumerable<SchemaElementData> elements)
        {
            Elements = elements;
        }

        /// <summary>
        /// Gets the cells in a row.
        /// </summary>
        public IEnumerable<SchemaElementData> Elements { get; }
    }
}
