/*
 * Outcome of a prerequisites check: either the shared Success instance, or Fail, which has
 * IsSuccess false and carries a message.
 */
namespace UiPath.Semantic.Activities.Models;

internal class PrerequisitesResponse
{
    public bool IsSuccess { get; init; }

    public string Message { get; init; }

    public static PrerequisitesResponse Success { get; } = new PrerequisitesResponse { IsSuccess = true };

    public static PrerequisitesResponse Fail(string errorMessage) => new PrerequisitesResponse { Message = errorMessage };
}
