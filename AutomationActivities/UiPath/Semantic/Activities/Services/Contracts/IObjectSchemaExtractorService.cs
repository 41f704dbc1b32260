/*
 * Extends the object schema extractor with a synchronous GetSchema alongside the inherited
 * asynchronous one.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IObjectSchemaExtractorService
    : IExtractor<ObjectSchemaExtractorRequest>
{
    Schema GetSchema(ObjectSchemaExtractorRequest request);
}
