/*
 * Single asynchronous operation that maps a request to a response and can be cancelled through its
 * token.
 */
using System.Threading;
using System.Threading.Tasks;

using UiPath.Semantic.Activities.Contracts.Models;

namespace UiPath.Semantic.Activities.Contracts.Services;

/// <summary>
/// Prompt to action
/// </summary>
public interface IPromptToActionService
{
    Task<PromptToActionResponse> ExecuteAsync(PromptToActionRequest request, CancellationToken token);
}
