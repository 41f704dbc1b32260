namespace UiPath.Semantic.Activities.Services.Contracts;

/// <summary>
/// Names the user that the operations run for, the same way in every run.
/// </summary>
internal interface IUserIdService
{
    string GetId();
}
