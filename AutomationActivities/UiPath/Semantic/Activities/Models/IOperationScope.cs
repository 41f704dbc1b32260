/*
 * Disposable scope that exposes an OperationContext, so it fits a using block.
 */
using UiPath.Semantic.Activities.Execution.Engine.Models;

namespace UiPath.Semantic.Activities.Models;

internal interface IOperationScope : IDisposable
{
    OperationContext Context { get; }
}
