/*
 * Registers two scripts once, at construction, with the cached JS executor and hands their keys to
 * every injector it creates. The first script forwards a JSON request to
 * window.uiaSkeleton.execute; the second is the skeleton script read from an embedded resource.
 * Injectors target either a driver node, wrapped in DriverJsExecutor, or a supplied remote script
 * executor. Both paths share the same keys and logger.
 */
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Services;
using UiPath.UIAutomationNext.UIManager;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    internal class UiaSkeletonInjectorFactory : IUiaSkeletonInjectorFactory
    {
        private readonly IEmbeddedResourceService _resourceService;
        private readonly Lazy<IBaseLogger> _logger;
        private readonly IDriverCachedJsExecutorService _driverCachedJsExecutor;
        private readonly CachedJsKey _executeUiaSkeletonRequestId;
        private readonly CachedJsKey _uiaSkeletonId;

        public UiaSkeletonInjectorFactory(IEmbeddedResourceService resourceService, Lazy<IBaseLogger> logger, IDriverCachedJsExecutorService driverCachedJsScript)
        {
            _resourceService = resourceService;
            _logger = logger;
            _driverCachedJsExecutor = driverCachedJsScript;

            // The wrapper parses inputJson and always returns a JSON string. If window.uiaSkeleton
            // or its execute function is absent, it reports Status 'uia_skeleton_not_loaded' with
            // ResponseData false instead of throwing. Otherwise it reports 'success' with
            // execute's boolean result.
            _executeUiaSkeletonRequestId = _driverCachedJsExecutor.RegisterScript(
                @" let result/*: UiaSkeletonResponse*/ = { Status: 'uia_skeleton_not_loaded', ResponseData: false };
            if(window.uiaSkeleton && window.uiaSkeleton.execute)
            {
                let request = JSON.parse(inputJson);
                let response/*:boolean*/ = window.uiaSkeleton.execute(request);
                result = { Status: 'success', ResponseData: response };
            }
            return JSON.stringify(result);", key: "ExecuteUiaSkeletonRequest");

            var uiaSkeletonScript = _resourceService.GetContent(EmbeddedResource.UiaSkeleton);
            // nameof yields the literal key "uiaSkeletonScript".
            _uiaSkeletonId = _driverCachedJsExecutor.RegisterScript(uiaSkeletonScript, key: nameof(uiaSkeletonScript));
        }

        /// <summary>
        /// Reading _logger.Value resolves the lazy logger on the first injector creation, not in
        /// the constructor.
        /// </summary>
        public IUiaSkeletonInjector CreateInjectorForDriver(IUiNodeX uiNode) =>
            new UiaSkeletonInjector(new DriverJsExecutor(uiNode, _driverCachedJsExecutor), _logger.Value, _executeUiaSkeletonRequestId, _uiaSkeletonId);

        public IUiaSkeletonInjector CreateInjectorForRemoteExecutor(IExecuteJsService scriptExecutor) =>
            new UiaSkeletonInjector(scriptExecutor, _logger.Value, _executeUiaSkeletonRequestId, _uiaSkeletonId);
    }
}
