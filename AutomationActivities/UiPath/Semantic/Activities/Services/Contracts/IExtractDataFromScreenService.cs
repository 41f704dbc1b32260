/*
 * Declares asynchronous extraction of screen data to a string from an IExtractScreenDataRequest.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IExtractDataFromScreenService
{
    Task<string> ExtractScreenAsync(IExtractScreenDataRequest data, CancellationToken token);
}
