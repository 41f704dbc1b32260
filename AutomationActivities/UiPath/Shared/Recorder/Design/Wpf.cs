/*
 * Runs code on the WPF application's dispatcher, either blocking until it finishes or queued
 * without waiting. When there is no current Application, the calls do nothing, and the generic
 * overload returns default(T), such as null or 0.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace UiPath.Shared.Recorder.Design
{
    internal static class Wpf
    {
        internal static void OnUiThread(Action action)
        {
            GetDispatcher()?.Invoke(action);
        }

        internal static void OnUiThreadAsync(Action action)
        {
            GetDispatcher()?.InvokeAsync(action);
        }

        internal static T OnUiThread<T>(Func<T> action)
        {
            var dispatcher = GetDispatcher();
            return dispatcher == null ? default(T) : dispatcher.Invoke(action);
        }

        private static Dispatcher GetDispatcher()
        {
            return Application.Current?.Dispatcher;
        }
    }
}
