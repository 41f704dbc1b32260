using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Makes the browser debugger scopes: a new one for each user that disposes it, or the one kept
/// for a browser process until it is removed.
/// </summary>
internal class BrowserDebuggerScopeFactory : IBrowserDebuggerScopeFactory
{
    private readonly IDriverAsyncBrowserService _driverAsyncBrowserService;
    private readonly IDriverService _driverService;
    private readonly IDriverExtensionInstallerService _driverExtensionService;
    private readonly ConcurrentDictionary<int, IBrowserDebuggerScope> _scopes = new ConcurrentDictionary<int, IBrowserDebuggerScope>();

    public BrowserDebuggerScopeFactory(
        IDriverAsyncBrowserService driverAsyncBrowserService,
        IDriverService driverService,
        IDriverExtensionInstallerService driverExtensionService)
    {
        _driverAsyncBrowserService = driverAsyncBrowserService;
        _driverService = driverService;
        _driverExtensionService = driverExtensionService;
    }

    public IBrowserDebuggerScope CreateScope() =>
        new BrowserDebuggerScope(_driverAsyncBrowserService, _driverService, _driverExtensionService);

    /// <summary>
    /// One scope per process id. Under concurrent calls the factory may run more than once, but
    /// only one scope is stored and returned to every caller; the extra ones were never attached.
    /// </summary>
    public IBrowserDebuggerScope Get(int processId) => _scopes.GetOrAdd(processId, _ => CreateScope());

    public Task RemoveAsync(IBrowserDebuggerScope scope)
    {
        // Matches are copied first and then removed. A scope stored under several process ids is
        // removed from each.
        foreach (var entry in _scopes.Where(e => ReferenceEquals(e.Value, scope)).ToList())
        {
            _scopes.TryRemove(entry.Key, out _);
        }

        // A null scope is accepted. A scope made by CreateScope and never stored is simply
        // disposed.
        scope?.Dispose();
        return Task.CompletedTask;
    }
}
