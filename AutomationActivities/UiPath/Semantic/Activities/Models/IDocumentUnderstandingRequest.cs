
/*
 * Request records for schema extraction: the base record carries the indicated data and the
 * detection type, and the custom extractor variant adds a model.
 */
namespace UiPath.Semantic.Activities.Models
{
    internal record DocumentUnderstandingRequest : IExtractSchemaRequest
    {
        public IndicatedData IndicatedData { get; init; }

        public DetectionTypeData Type { get; init; }
    }

    internal record DocumentUnderstandingCustomExtractorRequest : DocumentUnderstandingRequest
    {
        public DUModel Model { get; init; }

        /// <summary>
        /// Builds a new custom extractor request from the base request's indicated data and type
        /// plus the given model.
        /// </summary>
        public static DocumentUnderstandingCustomExtractorRequest From(DocumentUnderstandingRequest request, DUModel model) =>
            new DocumentUnderstandingCustomExtractorRequest
            {
                IndicatedData = request.IndicatedData,
                Type = request.Type,
                Model = model
            };
    }
}
