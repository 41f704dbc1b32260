/*
 * Injects the selection screen into a page through the two ExecuteRemote methods that subclasses
 * supply. DoInjectSelectionScreen first tries to initialize a screen that is already loaded, and
 * stops if that succeeds. Otherwise it may show a loading skeleton, runs every script bundle in
 * order, stamps the version on window and tries initialization again.
 */
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using static UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ScriptHelpers.ScriptManager;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.ScriptInjectors;
internal abstract class BaseSelectionScreenInjector
{
    private readonly IBaseLogger _logger;
    private readonly IWebVersionService _versionService;
    private readonly IEmbeddedResourceService _resourceService;

    /// <summary>
    /// Returns the string 'true' when an instance existed and was initialized, also hiding any
    /// skeleton. Its top-level return statements mean the script has to run as a function body.
    /// </summary>
    public const string InitializeSelectionScreen =
            $$"""
            if (window.UIPATH_UIA_SELECTION_SCREEN && window.UIPATH_UIA_SELECTION_SCREEN.instance) {
                window.UIPATH_UIA_SELECTION_SCREEN.instance.initialize(); 
                if (window.uiaSkeleton && window.uiaSkeleton.hideLoadingSkeleton) {
                    window.uiaSkeleton.hideLoadingSkeleton();
                }
                return 'true';
            }
            return 'false';
            """;

    protected BaseSelectionScreenInjector(IWebVersionService versionService, IEmbeddedResourceService resourceService, IBaseLogger logger)
    {
        _versionService = versionService;
        _resourceService = resourceService;
        _logger = logger;
    }

    /// <summary>
    /// None skips the skeleton; ExtractData picks the extract-data skeleton and title, and
    /// SelectionHelper picks the selection helper ones.
    /// </summary>
    internal enum SkeletonType
    {
        None,
        SelectionHelper,
        ExtractData
    }

    internal record InjectOptions
    {
        public SkeletonType Skeleton { get; init; }
    }

    protected async Task DoInjectSelectionScreen(InjectOptions options)
    {
        var result = await ExecuteRemote<string>(InitializeSelectionScreen);
        // A screen that is already loaded needs no skeleton and no bundles.
        if (result is "true")
            return;

        // The skeleton is injected and shown before the bundles load, so the page shows a loading
        // state while they run.
        if (options.Skeleton != SkeletonType.None)
        {
            var skeletonHTMLJavaScript = _resourceService.GetContent(EmbeddedResource.Skeleton);
            await ExecuteRemote<string>(skeletonHTMLJavaScript);

            var title =
                options.Skeleton == SkeletonType.ExtractData
                    ? Properties.UiPath_UIAutomationNext.LoadingExtractDataHelper
                    : Properties.UiPath_UIAutomationNext.LoadingSelectionHelper;
            var showSkeletonMethod = options.Skeleton == SkeletonType.ExtractData
                ? "showExtractDataSkeleton"
                : "showSelectionHelperSkeleton";
            // JavaScriptStringEncode escapes quotes in the localized title so they cannot break
            // the single-quoted literal.
            await ExecuteRemote<string>($"window.uiaSkeleton.{showSkeletonMethod}('{System.Web.HttpUtility.JavaScriptStringEncode(title)}');");
        }

        var scriptBundles = await LoadScriptBundlesAsync(_logger);
        // Bundles run one at a time, in the order they were returned, each awaited before the
        // next.
        foreach (string script in scriptBundles)
        {
            await ExecuteRemote(script);
        }

        // The version is set before the second initialize call, so it is in place when the screen
        // starts.
        await ExecuteRemote($$"""
            window.UIPATH_SELECTION_SCREEN_VERSION = '{{_versionService.Version}}';
            """);
        // The result of this second attempt is not checked.
        await ExecuteRemote<string>(InitializeSelectionScreen);
    }

    protected abstract Task<T?> ExecuteRemote<T>(string script);
    protected abstract Task ExecuteRemote(string script);
}
