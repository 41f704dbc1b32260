/*
 * Schema extraction request carrying the indicated data and a legacy-model switch.
 */
namespace UiPath.Semantic.Activities.Models;

internal record QuestionAnswerRequest : IExtractSchemaRequest
{
    public IndicatedData IndicatedData { get; init; }

    public bool UseLegacyModel { get; init; }
}
