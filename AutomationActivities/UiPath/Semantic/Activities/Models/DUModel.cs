/*
 * Describes a detection model: its type, endpoint and key, a separate OCR endpoint and key, and
 * its project and extractor by id and name.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models
{
    internal record DUModel
    {
        /// <summary>
        /// Stays DetectionType.Unknown when an initializer does not set Type.
        /// </summary>
        public DetectionType Type { get; init; } = DetectionType.Unknown;
        public string Url { get; init; }
        public string DisplayName { get; init; }
        public string Id { get; init; }
        public string ApiKey { get; init; }  
        public string OcrUrl { get; init; }
        public string OcrApiKey { get; init; }
        public string ProjectId { get; init; }
        public string ProjectName { get; init; }
        public string ExtractorId { get; init; }
        public string ExtractorName { get; init; }
    }
}
