using System.Threading;
using System.Threading.Tasks;

namespace UiPath.Semantic.Activities.Execution.Engine.Contracts;

/// <summary>
/// Returning true takes this transition; its token may be cancelled once another transition is
/// taken.
/// </summary>
internal interface ITransition
{
    /// <summary>
    /// execute the specific transition test.
    /// should return true if the transition is to be taken
    /// </summary>
    /// <param name="context"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<bool> ExecuteAsync(IExecutionContext context, CancellationToken token);
}
