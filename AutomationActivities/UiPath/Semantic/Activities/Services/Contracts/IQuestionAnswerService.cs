using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

/// <summary>
/// Unlike the other extractors here, this builds on the lazy extractor contract.
/// </summary>
internal interface IQuestionAnswerService : ILazyExtractor<QuestionAnswerRequest>
{
}
