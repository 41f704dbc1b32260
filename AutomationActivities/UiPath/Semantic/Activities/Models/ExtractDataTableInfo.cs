/*
 * Carries a DataTable as detection data for extraction.
 */
using System.Data;

namespace UiPath.Semantic.Activities.Models
{
    internal class ExtractDataTableInfo : IDetectionData
    {
        public DataTable DataTable { get; set; }
    }
}
