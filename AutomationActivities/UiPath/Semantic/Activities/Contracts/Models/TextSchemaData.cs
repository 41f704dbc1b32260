namespace UiPath.Semantic.Activities.Contracts.Models
{
    /// <summary>
    /// Plain text data.
    /// </summary>
    public class TextSchemaData : ISchemaData
    {
        /// <summary>
        /// Gets or sets the text data.
        /// </summary>
        public string Text { get; set; }
    }
}
