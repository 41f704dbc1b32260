/*
 * Turns an external scope object, passed as an activity argument, into application-card runtime
 * data that attaches to a window already running. The scope's public GetInfo method is called by
 * reflection, and its dictionary is parsed into a window handle and a process id. The window node
 * is then resolved through the driver service. Results are cached for each scope object, so later
 * calls with the same scope reuse the same runtime data and window cache.
 */
using System.Activities;
using System.Activities.Expressions;
using System.Reflection;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services;

internal class ExternalUIAutomationScopeService : IExternalUIAutomationScopeService, IService
{
    private readonly IDriverService _driverService;

    private readonly IApplicationWindowCacheFactory _applicationWindowCacheFactory;

    /// <summary>
    /// Keyed by the scope object itself. Only results that were built are stored, so calls that
    /// returned null are tried again next time.
    /// </summary>
    private readonly Dictionary<object, IApplicationCardRuntimeData> _runtimeDataCache = new();

    public ExternalUIAutomationScopeService(IDriverService driverService, IApplicationWindowCacheFactory applicationWindowCacheFactory)
    {
        _driverService = driverService;
        _applicationWindowCacheFactory = applicationWindowCacheFactory;
    }

    public IApplicationCardRuntimeData GetApplicationCardRuntimeData(IActivityContextWrapper context, InArgument<object> scopeArgument)
    {
        var externScope = scopeArgument?.Get(context);
        if (externScope == null)
        {
            return null;
        }

        if (_runtimeDataCache.TryGetValue(externScope, out var value))
        {
            return value;
        }

        // Looks up a public instance method named GetInfo and calls it with no arguments. Any
        // result other than a Dictionary<string, object> makes the method return null.
        var method = externScope.GetType().GetMethod("GetInfo", BindingFlags.Instance | BindingFlags.Public);
        var info = method?.Invoke(externScope, null) as Dictionary<string, object>;
        if (info == null)
        {
            return null;
        }

        var inputs = ExternalScopeInfo.Create(info);
        // A non-blank error from the scope becomes an exception rather than a null result.
        if (!string.IsNullOrWhiteSpace(inputs.Error))
        {
            throw new UiAutomationException(inputs.Error);
        }

        var uiNodeX = _driverService.GetFromWindowHandle(inputs.Hwnd);
        if (uiNodeX == null)
        {
            return null;
        }

        // When the argument is a text expression, its text becomes the runtime identifier;
        // otherwise the identifier is an empty string.
        var expressionText = "";
        if (scopeArgument.Expression is ITextExpression textExpression)
        {
            expressionText = textExpression.ExpressionText;
        }

        var cache = _applicationWindowCacheFactory.Create();
        cache.SetApplication(new AppInstanceInfo { MainWindow = uiNodeX, PrioritizeApplicationNode = true });
        var application = _driverService.GetValue<string>(uiNodeX, UiNodeAttribute.Application);
        // Closing is disabled and input is simulated. The target app matches titles exactly, while
        // fuzzy title matching is turned on in the runtime data.
        value = new ApplicationCardRuntimeData
        {
            AttachMode = NAppAttachMode.AttachRunning,
            AttributeApp = application,
            IsCloseEnabled = false,
            EnableFuzzyTitle = true,
            ApplicationWindowCache = cache,
            Identifier = expressionText,
            TopParent = uiNodeX,
            ExistingUIAContext = NApplicationCard.GetUIAContext(context),
            MainWindow = new AttachedWindow
            {
                NodeX = uiNodeX,
                IsBrowserTab = false,
                ProcessId = inputs.ProcessId
            },
            TargetApplication = new TargetAppModel
            {
                InteractionMode = NInteractionMode.Simulate,
                AttachMode = NAppAttachMode.AttachRunning,
                BrowserType = NBrowserType.None,
                CloseMode = NAppCloseMode.StudioDefault,
                IsExactTitleEnabled = true
            }
        };
        _runtimeDataCache[externScope] = value;
        return value;
    }
}
