using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.UIManager;

namespace UiPath.UIAutomationNext.Services.Js
{
    /// <summary>
    /// Runs the functions of a script embedded in the package in a node's page. The script is
    /// registered with the driver once, on first use; each call sends the function's name and its
    /// arguments as JSON and reads the function's JSON result back into the type asked for.
    /// </summary>
    internal abstract class JsRunnerService
    {
        private readonly IDriverCachedJsExecutorService _driverCachedJsExecutor;
        private readonly Lazy<CachedJsKey> _scriptKey;

        protected JsRunnerService(
            IDriverAsyncService driverAsyncService,
            IDriverCachedJsExecutorService driverCachedJsExecutor,
            IEmbeddedResourceService resourceService,
            EmbeddedResource script)
        {
            DriverAsyncService = driverAsyncService;
            _driverCachedJsExecutor = driverCachedJsExecutor;
            _scriptKey = new Lazy<CachedJsKey>(() => _driverCachedJsExecutor.RegisterScript(resourceService.GetContent(script), script.ToString()));
        }

        protected IDriverAsyncService DriverAsyncService { get; }

        protected async Task<T> RunJs<T>(IUiNodeX node, string functionName, object arguments = null, UiInjectJsExecutionWorld world = UiInjectJsExecutionWorld.ExtensionWorld)
        {
            var inputJson = JsonConvert.SerializeObject(new { functionName, arguments });
            var resultJson = await _driverCachedJsExecutor.ExecuteAsync(node, _scriptKey.Value, inputJson, world);

            return string.IsNullOrEmpty(resultJson) ? default : JsonConvert.DeserializeObject<T>(resultJson);
        }

        /// <summary>
        /// Waits until two readings of the node's position, a short while apart, are the same, so
        /// that a scroll or an animation has settled; gives up after a second.
        /// </summary>
        protected async Task WaitForStablePositionAsync(IUiNodeX node, CancellationToken token)
        {
            const int pollingIntervalMs = 50;
            const int maxReadings = 20;

            Rectangle? previous = await DriverAsyncService.GetPositionAsync(node, token);
            for (var reading = 1; reading < maxReadings; reading++)
            {
                await Task.Delay(pollingIntervalMs, token);
                var current = await DriverAsyncService.GetPositionAsync(node, token);
                if (current == previous)
                {
                    return;
                }

                previous = current;
            }
        }
    }
}
