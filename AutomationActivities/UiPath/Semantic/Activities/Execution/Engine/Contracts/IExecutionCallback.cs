/*
 * Callbacks available to the execution engine. They report that execution is blocked, recovering,
 * looking for dynamic fields or wrapping up. They also request and await a pause, and ask for a
 * schema matching between a source and a destination schema.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Execution.Engine.Contracts;

internal interface IExecutionCallback
{
    void NotifyExecutionBlocked(BlockReason blockReason);
    void NotifyRecovery(bool isRecovering);
    void NotifyLookForDynamicFields(bool isLookingFor);
    void NotifyWrappingUp();

    void Pause(PauseReason reason);

    Task WaitForPauseAsync();

    Task<SchemaMatching> MatchAsync(Schema sourceSchema, Schema destinationSchema, CancellationToken token);
}
