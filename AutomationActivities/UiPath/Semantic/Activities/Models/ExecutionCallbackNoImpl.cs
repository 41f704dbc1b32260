/*
 * Provides a shared callback that does nothing: notifications and Pause return at once, waiting
 * for a pause completes immediately, and both the string representation and the schema matching
 * come back as completed tasks holding null. Callers that use Instance must handle null results
 * from those two async queries.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models
{
    [ExcludeFromCodeCoverage]
    internal class ExecutionCallbackNoImpl : IExecutionCallback
    {
        /// <summary>
        /// The class has no fields, so one instance serves every caller.
        /// </summary>
        public static IExecutionCallback Instance { get; } = new ExecutionCallbackNoImpl();
        
        public void NotifyExecutionBlocked(BlockReason blockReason)
        {
        }

        public void NotifyRecovery(bool isRecovering)
        {
        }

        public void NotifyLookForDynamicFields(bool isLookingFor)
        {
        }

        public void NotifyWrappingUp()
        {
        }

        public void Pause(PauseReason reason)
        {
        }

        public Task WaitForPauseAsync() => Task.CompletedTask;

        public Task<string> GetStringRepresentationAsync(SchemaMatching schemaMatching, CancellationToken token)
        {
            return Task.FromResult<string>(null);
        }

        public Task<SchemaMatching> MatchAsync(Schema sourceSchema, Schema destinationSchema, CancellationToken token)
        {
            return Task.FromResult<SchemaMatching>(null);
        }
    }
}
