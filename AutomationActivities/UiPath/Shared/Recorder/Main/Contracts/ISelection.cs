/*
 * Contract for a selection session: windows are registered with behaviour flags, SelectAsync runs
 * a selection with the given options and returns its data, and the selection can be cleared, set
 * from elements or an application, and queried for interaction, actions and providers.
 */
using System;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Windows;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal interface ISelection
    {
        event EventHandler Started;

        event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        event EventHandler<SelectionConfirmedEventArgs> SelectionConfirmed;

        ISelectionOptions SelectionOptions { get; }

        /// <summary>
        /// Registration has two overloads, one taking a native handle and one an IWindow, each with
        /// WindowBehaviours flags such as IgnoredTopmost.
        /// </summary>
        void RegisterWindow(IntPtr windowHandle, WindowBehaviours behaviours);

        void RegisterWindow(IWindow window, WindowBehaviours behaviours);

        Task<ISelectionData> SelectAsync(ISelectionOptions options);

        Task ClearAsync(bool clearApplications = false);

        Task ClearActiveSelectionAsync();

        ISelectionData GetSelectionDataSlim();

        Task<ISelectionData> GetSelectionDataAsync();

        ISelectionInteraction GetSelectionInteraction();

        ISelectionActions GetSelectionActions();

        IIdleSelectionActions GetIdleSelectionActions();

        IDescriptorProvider GetDescriptorProvider();

        /// <summary>
        /// pointData defaults to null, so callers may pass elements without a point.
        /// </summary>
        Task SetSelectionAsync(System.Collections.Generic.IEnumerable<IElementInfo> elements, IPointData pointData = null);

        Task SetApplicationAsync(IDescriptorElement application);
    }
}
