/*
 * Service contract for running a function, an action or an async function through a dispatcher and
 * awaiting the outcome as a task.
 */
using System.Threading.Tasks;

using UiPath.Shared.Contracts;
using UiPath.UIAutomationNext.Contracts;

using System;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IDispatcherService : IService
    {
        Task<T> InvokeAsync<T>(Func<T> func);
        Task InvokeAsync(Action action);
        /// <summary>
        /// Takes a function that returns a task and gives Task&lt;T&gt;, not a nested task, so
        /// awaiting it yields the inner result.
        /// </summary>
        Task<T> InvokeAsync<T>(Func<Task<T>> func);
    }
}
