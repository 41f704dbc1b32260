using System.Collections.Generic;

namespace UiPath.Semantic.Activities.Contracts.Models
{
    /// <summary>
    /// Represents the schema information in the Intelligent OCR format.
    /// </summary>
    public class SchemaDataTemplate
    {
        /// <summary>
        /// Each field value is stored as text through ToString, and a null value stays null.
        /// </summary>
        public Dictionary<string, object> Fields { get; init; }

        public SchemaDataTableTemplate[] Tables { get; init; }
    }
}
