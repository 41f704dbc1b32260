using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.UIManager;
using static UiPath.UiBrowserDriverRequestsExecutor;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Runs registered scripts through the browser driver's script cache: the page is asked to run
    /// the script by its key, and a page that does not hold it yet (a new page, or one that has
    /// navigated since) gets it loaded once, then runs it.
    /// </summary>
    internal class DriverCachedJsExecutorService : IDriverCachedJsExecutorService
    {
        private readonly ConcurrentDictionary<string, string> _scripts = new ConcurrentDictionary<string, string>();

        public CachedJsKey RegisterScript(string script, string key)
        {
            _scripts[key] = script;
            return new CachedJsKey(key);
        }

        /// <summary>
        /// The script's JSON answer; a script that fails to load or to run throws with the driver's message.
        /// </summary>
        public Task<string> ExecuteAsync(IUiNodeX node, CachedJsKey key, string inputJson, UiInjectJsExecutionWorld world) => Task.Run(async () =>
        {
            var driverNode = node.AsDriver();
            var request = new ExecuteScriptRequest(key.Key, inputJson, world);
            var response = await ExecuteScriptAsync(driverNode, request);
            if (response.RetCode == ExecuteScriptRetCode.CouldNotFindScriptId)
            {
                var loaded = await LoadScriptAsync(driverNode, new LoadScriptRequest(key.Key, _scripts[key.Key]));
                if (!loaded.Success)
                {
                    throw new InvalidOperationException(loaded.ErrorMessage);
                }

                response = await ExecuteScriptAsync(driverNode, request);
            }

            return response.RetCode == ExecuteScriptRetCode.Success ? response.ResponseJson : throw new InvalidOperationException(response.ErrorMessage);
        });
    }
}
