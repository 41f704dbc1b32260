using System;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Reads the ancestry of a target that the workflow kept, as JSON under the workflow's and the
    /// target's ids.
    /// </summary>
    internal class AncestryPersistenceService : IAncestryPersistenceService
    {
        private readonly IPlatformPersistenceService _persistenceService;

        public AncestryPersistenceService(IPlatformPersistenceService persistenceService)
        {
            _persistenceService = persistenceService;
        }

        public async Task<TargetAnchorsNodeSelectorAttributes> LoadTargetAnchorsAncestryAsync(Guid workflowInstanceId, ITargetAnchorable target, CancellationToken token)
        {
            // No target means no lookup and a null result.
            if (target == null)
            {
                return null;
            }

            var content = await _persistenceService.ReadAsync(GetKey(workflowInstanceId, target.Guid), token);
            // Missing or empty content gives null rather than a deserialized object.
            return string.IsNullOrEmpty(content) ? null : JsonConvert.DeserializeObject<TargetAnchorsNodeSelectorAttributes>(content);
        }

        /// <summary>
        /// The writer must build the same key. Guids use the default hyphenated lowercase form.
        /// </summary>
        internal static string GetKey(Guid workflowInstanceId, Guid targetGuid) => $"Ancestry/{workflowInstanceId}/{targetGuid}";
    }
}
