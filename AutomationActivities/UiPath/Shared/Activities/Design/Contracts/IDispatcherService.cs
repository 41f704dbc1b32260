/*
 * Abstracts running work on a dispatcher, either blocking or as a task, with overloads for plain,
 * value-returning and task-returning delegates, plus DoEvents.
 */
using System;
using System.Threading.Tasks;

namespace UiPath.Shared.Activities.Design.Contracts
{
    internal interface IDispatcherService
    {
        void Invoke(Action action);

        T Invoke<T>(Func<T> action);

        Task InvokeAsync(Action action);

        Task InvokeAsync(Func<Task> func);

        Task<T> InvokeAsync<T>(Func<T> func);

        Task<T> InvokeAsync<T>(Func<Task<T>> func);

        void DoEvents();
    }
}
