/*
 * Contract running a UI task asynchronously from its data and returning a UITaskResult.
 */
using System.Threading;
using System.Threading.Tasks;

using UiPath.Semantic.Activities.Models;

namespace UiPath.UIAutomationNext.Activities.Contracts;
 
internal interface IUITaskService 
{
    Task<UITaskResult> ExecuteAsync(IUITaskData data, CancellationToken token);
}
