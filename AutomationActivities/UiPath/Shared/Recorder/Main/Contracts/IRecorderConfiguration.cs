/*
 * Full recorder configuration: the updateable settings plus read-only owner and helper window
 * handles, selection and descriptor providers, the dispatcher, the target application and feature
 * switches, with property-change notification.
 */
using System;
using System.ComponentModel;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal interface IRecorderConfiguration : IUpdateableRecorderConfiguration, INotifyPropertyChanged
    {
        IntPtr OwnerHandle { get; }

        IWindow HelperWindow { get; }

        /// <summary>
        /// Exposes the helper window's native handle as an IntPtr beside the HelperWindow contract
        /// itself.
        /// </summary>
        IntPtr HelperWindowHandle { get; }

        ISelectionProvider SelectionProvider { get; }

        IDescriptorProvider DescriptorProvider { get; }

        IDispatcherService DispatcherService { get; }

        IDescriptorElement Application { get; }

        bool EnableOverlay { get; }

        bool EnableActionPicker { get; }

        bool EnableRegionSelectionOnDrag { get; }

        bool ChangeApplication { get; }

        bool SnapToApplication { get; }

        bool AllowEmptySelection { get; }

        bool IsDebugEnabled { get; }
    }
}
