/*
 * Describes one named table that SchemaData turns into a DataTable; tables whose Columns or Values
 * are null are skipped.
 */
namespace UiPath.Semantic.Activities.Contracts.Models
{
    public class SchemaDataTableTemplate
    {
        public string Name { get; init; }

        public string[] Columns { get; init; }

        /// <summary>
        /// Each inner array is one row, filled into Columns by position.
        /// </summary>
        public object[][] Values { get; init; }
    }
}
