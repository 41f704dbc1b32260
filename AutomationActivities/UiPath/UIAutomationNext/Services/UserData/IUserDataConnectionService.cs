using System;
using System.Collections.Generic;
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

    /// <summary>
    /// The user data connections that the signed-in user can pick.
    /// </summary>
    Task<IReadOnlyList<UserDataConnection>> GetConnectionsAsync(CancellationToken cancellationToken);

    /// <summary>
    /// What the connection was saved with (its URL and asset name); null when it is unknown.
    /// </summary>
    Task<UserDataConnectionCreateRequest> ReadConnectionMetadata(string connectionId, CancellationToken cancellationToken);

    /// <summary>
    /// The user's own Orchestrator folder, where connections are added; null when there is none.
    /// </summary>
    Task<long?> GetUserFolderIdAsync(CancellationToken cancellationToken);
}
