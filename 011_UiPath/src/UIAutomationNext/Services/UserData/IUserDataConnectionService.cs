using System;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Services.UserData;

/// <summary>
/// Keeps a browser's user data folder as an Orchestrator connection and brings it back.
/// </summary>
internal interface IUserDataConnectionService : IDisposable
{
    Task<UserDataConnectionCreateResponse> SaveUserDataFolderAsync(UserDataConnectionCreateRequest request, CancellationToken cancellationToken);

    /// <summary>
    /// True when the folder was restored; the request's destination folder then holds it.
    /// </summary>
    Task<bool> RestoreUserDataFolderAsync(UserDataConnectionRestoreRequest request, CancellationToken cancellationToken);
}
