/*
 * Declares parsing a raw response string into a Document Understanding Response.
 */
using UiPath.DocumentUnderstanding.ML.DataModels;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDocumentUnderstandingDigitizeResponseParser
{
    Response ParseResponse(string response);
}
