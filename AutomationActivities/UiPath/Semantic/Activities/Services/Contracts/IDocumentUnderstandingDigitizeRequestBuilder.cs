/*
 * Declares asynchronous construction of an HttpRequestMessage for a digitize call from a
 * DocumentUnderstandingDigitizeCreateMessageRequest, with cancellation.
 */
using System.Net.Http;
using UiPath.DocumentUnderstanding.ML.DataModels;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDocumentUnderstandingDigitizeRequestBuilder
{
    Task<HttpRequestMessage> CreateMessageAsync(DocumentUnderstandingDigitizeCreateMessageRequest createMessageRequest, CancellationToken token);
}
