/*
 * Sends a user data folder path and connection details to a user data connection service that
 * saves them, after closing the open browser tabs. Execute builds the create request from plain
 * properties and evaluated arguments, then closes tabs through the two driver services. It calls
 * the save service unless cancellation was requested by then, in which case it returns a failed
 * response for the same request. ExecuteAsync awaits this and returns a callback that writes
 * CreatedAssetName only on success.
 */
using System.Activities;
using System.ComponentModel;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Services.UserData;
using UiPath.UIAutomationNext.Activities.Extensions;

namespace UiPath.UIAutomationNext.Activities;

[Browsable(false)]
public class NSaveUserDataFolder : ContinuableAsyncCodeActivity
{
    private readonly Lazy<IUserDataConnectionServiceFactory> _userDataConnectionFactory;
    private readonly Lazy<IDriverAsyncBrowserService> _driverAsyncBrowserService;
    private readonly Lazy<IDriverBrowserService> _driverBrowserService;

    public NSaveUserDataFolder() : this(null)
    {
    }
        
    /// <summary>
    /// Each service is resolved lazily through the given resolver, which is null when the
    /// parameterless constructor is used, so nothing is created until first use.
    /// </summary>
    internal NSaveUserDataFolder(IServiceResolver serviceResolver)
    {
        _userDataConnectionFactory = RuntimeHelper.CreateService<IUserDataConnectionServiceFactory>(serviceResolver);
        _driverAsyncBrowserService = RuntimeHelper.CreateService<IDriverAsyncBrowserService>(serviceResolver);
        _driverBrowserService = RuntimeHelper.CreateService<IDriverBrowserService>(serviceResolver);
    }

    [DefaultValue(null)]
    public string UserDataFolder { get; set; }

    [DefaultValue(null)]
    public InArgument<string> ConnectionName { get; set; }
        
    [DefaultValue(null)]
    public string AssetName { get; set; }

    [DefaultValue(null)]
    public InArgument<string> ConnectionId { get; set; }
        
    [DefaultValue(null)]
    public InArgument<string> Description { get; set; }
        
    [DefaultValue(null)]
    public InArgument<string> Url { get; set; }
        
    [DefaultValue(null)]
    public OutArgument<string> CreatedAssetName { get; set; }

    [DefaultValue(null)]
    public override InArgument<bool> ContinueOnError { get; set; }
        
    internal async Task<UserDataConnectionCreateResponse> Execute(IActivityContextWrapper context, CancellationToken cancellationToken)
    {
        // Name falls back to a fixed placeholder when ConnectionName is unbound or evaluates to
        // null; the other optional arguments simply stay null when unbound.
        var request = new UserDataConnectionCreateRequest
        {
            SourceFolder = UserDataFolder,
            AssetName = AssetName,
            Name = ConnectionName?.Get(context) ?? "Unknown connection",
            Description = Description?.Get(context),
            Url = Url?.Get(context),
            ConnectionId = ConnectionId?.Get(context)
        };

        var orchContext = context.CreateOrchestratorContext();
        await CloseAllBrowserTabs(cancellationToken);
        UserDataConnectionCreateResponse saveUserDataFolderResult;
        // A cancellation requested after the tabs are closed skips creating the service and yields
        // a failed response instead of throwing.
        if (!cancellationToken.IsCancellationRequested)
        {
            // The service is disposed as soon as this single save call finishes.
            using var userDataService = _userDataConnectionFactory.Value.CreateUserDataConnectionService(orchContext);
            saveUserDataFolderResult = await userDataService.SaveUserDataFolderAsync(request, cancellationToken);
        }
        else
        {
            saveUserDataFolderResult = UserDataConnectionCreateResponse.Failed(request);
        }

        return saveUserDataFolderResult;
    }

    protected internal override async Task<Action<AsyncCodeActivityContext>> ExecuteAsync(
        AsyncCodeActivityContext context, CancellationToken cancellationToken)
    {
        var saveUserDataFolderResult = await Execute(context.AsWrapper(), cancellationToken);

        // The output is set in the returned callback, which gets the completion context; a failed
        // save leaves CreatedAssetName as it was.
        return ctx =>
        {
            if (saveUserDataFolderResult.Success)
                ctx.Set(CreatedAssetName, saveUserDataFolderResult.CreatedAssetName);
        };
    }

    private async Task CloseAllBrowserTabs(CancellationToken cancellationToken)
    {
        // Tabs are listed once up front and closed one at a time.
        var nodesX = await _driverAsyncBrowserService.Value.GetTabsAsync();
        foreach (var node in nodesX)
        {
            await _driverBrowserService.Value.CloseTabAsync(node, cancellationToken);
            // Each close is followed by a 100 ms pause. Task.Delay throws once the token is
            // cancelled, and the check below stops the loop when cancellation arrives just after a
            // pause completes.
            await Task.Delay(100, cancellationToken);
            
            if (cancellationToken.IsCancellationRequested)
                break;
        }
        // A one-second wait follows the last close before the caller goes on to save.
        await Task.Delay(1000, cancellationToken);
    }
}
