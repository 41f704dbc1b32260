/*
 * Contract sending a computer-use request asynchronously and returning its response, with
 * cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.Contracts;

internal interface IComputerUseService
{
    Task<ComputerUseResponse> ExecuteAsync(ComputerUseRequest request, CancellationToken token);
}
