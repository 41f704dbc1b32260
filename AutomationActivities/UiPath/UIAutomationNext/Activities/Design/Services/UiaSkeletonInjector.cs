/*
 * Drives a UIA skeleton script in a page through IExecuteJsService. Each public call wraps a
 * request record, serializes it to camel-case JSON and runs the cached execute script with it.
 * When window.uiaSkeleton.execute is missing, the script reports uia_skeleton_not_loaded, and
 * ExecuteAsync then loads the skeleton bundle once and repeats the request. Every call resolves to
 * the script's boolean ResponseData, or to false when there is no result or an exception occurs.
 */
using System;
using System.Diagnostics;
using System.Text.Json;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.UIManager;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

internal class UiaSkeletonInjector : IUiaSkeletonInjector
{
    private readonly IExecuteJsService _executeService;
    private readonly IBaseLogger _logger;

    /// <summary>
    /// Key passed to Execute together with each request's JSON.
    /// </summary>
    private readonly CachedJsKey _executeUiaSkeletonRequestId;
    
    /// <summary>
    /// Key passed to Load to inject the skeleton bundle when the first attempt finds it missing.
    /// </summary>
    private readonly CachedJsKey _uiaSkeletonId;

    public UiaSkeletonInjector(
        IExecuteJsService executeJsService,
        IBaseLogger logger,
        CachedJsKey executeUiaSkeletonRequestId,
        CachedJsKey uiaSkeletonId)
    {
        _executeService = executeJsService;
        _logger = logger;
        _executeUiaSkeletonRequestId = executeUiaSkeletonRequestId;
        _uiaSkeletonId = uiaSkeletonId;
    }

    public Task<bool> StartCrossTabUiaRemotePortAsync(string portName) 
        => ExecuteAsync(new StartCrossTabUiaRemotePortRequest(portName));

    /// <summary>
    /// An unknown skeleton type produces no request, so the method returns without touching the
    /// page. toastMessage is used only for SkeletonType.Toast.
    /// </summary>
    public async Task ShowLoadingSkeletonAsync(SkeletonType skeletonType, string toastMessage, int theme = 0)
    {
        var request = GetRequestMessage(skeletonType, toastMessage, theme);
        if (request is null)
            return;
        
        await ExecuteAsync(request);
    }

    public Task HideLoadingSkeletonAsync() 
        => ExecuteAsync(new HideLoadingSkeletonRequest());

    public Task<bool> InitializeSelectionScreenIfLoadedAsync() 
        => ExecuteAsync(new InitializeSelectionScreenRequest());

    public Task SetSelectionScreenVersionAsync(string version) 
        => ExecuteAsync(new SetSelectionScreenVersionRequest(version));

    public Task<bool> IsDarkTheme() => ExecuteAsync(new IsDarkThemeRequest());

    private async Task<bool> ExecuteAsync<TRequestType>(TRequestType request)
        where TRequestType : UiaSkeletonBaseRequest
    {
        try
        {
            // Because the settings use a camel-case resolver, a property such as PortName is
            // written as portName, which the script reads with JSON.parse.
            var inputJson = request.ToJson(Formatting.None, s_jsonSerializerOptions);
            _logger.Info?.Write($"inputJson: {inputJson}");
            var result = await _executeService.Execute<UiaSkeletonResponse>(_executeUiaSkeletonRequestId, inputJson);

            // Retries only once. If the bundle is still not loaded after Load, the second response
            // is used as is, and its ResponseData is false in the script's not-loaded result.
            if (result is not null && result.Status == StatusSkeletonNotLoaded)
            {
                _logger.Info?.Write("Loading UIA Skeleton bundle now.");
                await _executeService.Load(_uiaSkeletonId, string.Empty);
                result = await _executeService.Execute<UiaSkeletonResponse>(_executeUiaSkeletonRequestId, inputJson);
            }
            
            // A null result from Execute maps to false.
            var resultBool = result?.ResponseData ?? false;
            _logger.Info?.Write("result: " + resultBool);
            return resultBool;
        }
        catch (Exception e)
        {
            // Errors are traced rather than thrown, so a caller cannot tell a failure from a false
            // answer.
            e.Trace(TraceEventType.Error);
            return false;
        }
    }

    /// <summary>
    /// Script body that reads the inputJson variable. It starts from a not-loaded result and calls
    /// window.uiaSkeleton.execute only when both the object and its execute function exist. It
    /// returns the outcome as a JSON string whose Status and ResponseData match
    /// UiaSkeletonResponse.
    /// </summary>
    public const string ExecuteUiaSkeletonRequest =
        """
         let result/*: UiaSkeletonResponse*/ = { Status: 'uia_skeleton_not_loaded', ResponseData: false };
                    if(window.uiaSkeleton && window.uiaSkeleton.execute)
                    {
                        let request = JSON.parse(inputJson);
                        let response/*:boolean*/ = window.uiaSkeleton.execute(request);
                        result = { Status: 'success', ResponseData: response };
                    }
                    return JSON.stringify(result);
        """;

    private const string StatusSkeletonNotLoaded = "uia_skeleton_not_loaded";
    private const string StatusSuccess = "success";

    private static readonly JsonSerializerSettings s_jsonSerializerOptions = new()
    {
        ContractResolver = new CamelCasePropertyNamesContractResolver(),
        Formatting = Newtonsoft.Json.Formatting.None,
    };

    /// <summary>
    /// Example: SkeletonType.SelectionHelper builds a showSelectionHelperSkeleton request with the
    /// localized loading text and the caller's theme. Any unlisted value returns null.
    /// </summary>
    private static ShowLoadingSkeletonRequest? GetRequestMessage(SkeletonType type, string message, int theme) => type switch
    {
        SkeletonType.ExtractData => new ShowLoadingSkeletonRequest("showExtractDataSkeleton",
            Properties.UiPath_UIAutomationNext.LoadingExtractDataHelper, theme),

        SkeletonType.SelectionHelper => new ShowLoadingSkeletonRequest("showSelectionHelperSkeleton",
            Properties.UiPath_UIAutomationNext.LoadingSelectionHelper, theme),

        SkeletonType.Toast => new ShowLoadingSkeletonRequest("showToast",
            message, theme),

        _ => null
    };
}

internal record UiaSkeletonResponse(string Status, bool ResponseData);

internal record UiaSkeletonBaseRequest(string UiaSkeletonFunctionName);

/// <summary>
/// Fixes the function name to startPort and carries the port name to the script.
/// </summary>
internal record StartCrossTabUiaRemotePortRequest(string PortName) : UiaSkeletonBaseRequest("startPort");
