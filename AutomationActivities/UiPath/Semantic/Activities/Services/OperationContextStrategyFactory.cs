/*
 * Builds sync or async operation-context strategies around a freshly created OperationContext. The
 * context copies the caller's parameters and adds a user id from the user-id service. It adds a
 * user-name field only when the OS account name starts with a uipath domain prefix; that value is
 * a fixed base64 marker, not the real account name. The static GetNameFromOSFunc, when set,
 * replaces the OS lookup for every instance in the process.
 */
using System;
using System.Security.Principal;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Helpers;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Services;

internal class OperationContextStrategyFactory : IOperationContextStrategyFactory
{
    private readonly IUserIdService _userIdService;
    private readonly ITaggedLoggerFactory _loggerFactory;

    public OperationContextStrategyFactory(
        IUserIdService userIdService,
        ITaggedLoggerFactory loggerFactory)
    {
        _userIdService = userIdService;
        _loggerFactory = loggerFactory;
    }

    /// <summary>
    /// Shared static hook: when non-null, its result is used instead of querying the Windows
    /// identity.
    /// </summary>
    public static Func<string>? GetNameFromOSFunc { get; set; }

    public IOperationContextStrategy CreateSyncStrategy(OperationContextParameters parameters)
    {
        // Each strategy gets its own context, so the user id and user name are looked up again on
        // every call.
        return new SyncOperationContextStrategy(CreateContext(parameters));
    }

    public IOperationContextStrategy CreateAsyncStrategy(OperationContextParameters parameters)
    {
        return new AsyncOperationContextStrategy(CreateContext(parameters), _loggerFactory);
    }

    private static string? GetUserName()
    {
        var userName = GetUserNameFromOS();

        // Case-insensitive: "UIPATH\someone" matches and yields the encoded marker, while any
        // other domain, or a null name, yields null.
        if (userName?.StartsWith(@"uipath\", StringComparison.OrdinalIgnoreCase) == true ||
            userName?.StartsWith(@"uipath//", StringComparison.OrdinalIgnoreCase) == true)
        {
            return "uipath".ToBase64();
        }

        return null;
    }

    private static string? GetUserNameFromOS()
    {
        // The hook takes priority, and the OS query below is not attempted at all.
        if (GetNameFromOSFunc != null) return GetNameFromOSFunc();

        try
        {
            return WindowsIdentity.GetCurrent().Name;
        }
        catch (Exception ex)
        {
            ex.Trace();

            return $"{Environment.UserDomainName}\\{Environment.UserName}";
        }
    }

    private OperationContext CreateContext(OperationContextParameters parameters)
    {
        // Checked before any user-id or user-name lookup happens.
        if (parameters == null)
        {
            throw new ArgumentNullException(nameof(parameters));
        }

        return new OperationContext
        {
            Consumer = parameters.Consumer,
            SessionId = parameters.SessionId,
            JobId = parameters.JobId,
            ProcessName = parameters.ProcessName,
            FolderId = parameters.FolderId,
            TargetFramework = parameters.TargetFramework,
            InitiatedBy = parameters.InitiatedBy,
            UserId = _userIdService.GetId(),
            UserName = GetUserName()
        };
    }
}
