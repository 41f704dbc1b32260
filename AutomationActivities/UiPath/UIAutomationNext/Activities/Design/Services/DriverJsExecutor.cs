using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.UIManager;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    /// <summary>
    /// Runs the registered scripts in the page of one node through the driver's cached executor,
    /// in the page's own script world, and reads their JSON answers.
    /// </summary>
    internal class DriverJsExecutor : IExecuteJsService
    {
        private readonly IUiNodeX _node;
        private readonly IDriverCachedJsExecutorService _executor;

        public DriverJsExecutor(IUiNodeX node, IDriverCachedJsExecutorService executor)
        {
            _node = node;
            _executor = executor;
        }

        public async Task<T> Execute<T>(CachedJsKey key, string inputJson)
        {
            var json = await _executor.ExecuteAsync(_node, key, inputJson, UiInjectJsExecutionWorld.MainWorld);
            return string.IsNullOrEmpty(json) ? default : json.ToObject<T>();
        }

        public Task Load(CachedJsKey key, string inputJson) =>
            _executor.ExecuteAsync(_node, key, inputJson, UiInjectJsExecutionWorld.MainWorld);
    }
}
