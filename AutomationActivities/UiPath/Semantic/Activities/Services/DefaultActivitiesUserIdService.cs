using System.Security.Principal;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// The signed-in Windows user's security identifier; the user's name where the system gives no
/// identifier.
/// </summary>
internal class DefaultActivitiesUserIdService : IUserIdService
{
    public string GetId()
    {
        try
        {
            using var identity = WindowsIdentity.GetCurrent();
            return identity.User?.Value ?? Environment.UserName;
        }
        catch (Exception)
        {
            return Environment.UserName;
        }
    }
}
