/*
 * Declares asynchronous retrieval of an application icon as a Base64 string from
 * IndicateElementData.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IApplicationIconProvider
{
    Task<string> GetIconBase64Async(IndicateElementData indicateElementData);
}
