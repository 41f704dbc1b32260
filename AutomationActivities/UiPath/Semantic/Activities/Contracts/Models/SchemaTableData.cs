using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Contracts.Models
{
    /// <summary>
    /// Represents a table extracted from an application.
    /// </summary>
    public class SchemaTableData
    {
        private readonly SchemaElementTable _table;

        internal SchemaTableData(SchemaElementTable table)
        {
            _table = table;
            // Rows is deferred, so every enumeration calls GetRows again and builds new wrappers,
            // and instances are not stable across enumerations.
            Rows = _table.GetRows().Select(elements => new SchemaRowData(elements.Select(e => new SchemaElementData(e))));
            Columns = _table.GetColumns();
        }

        /// <summary>
        /// Gets the name of the table element.
        /// </summary>
        public string Key => _table.Key;

        /// <summary>
        /// Gets the rows of the table.
        /// </summary>
        public IEnumerable<SchemaRowData> Rows { get; }

        /// <summary>
        /// Gets the columns of the table.
        /// </summary>
        public IEnumerable<string> Columns { get; }
    }
}
