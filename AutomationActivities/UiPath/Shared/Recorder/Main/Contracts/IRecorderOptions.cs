/*
 * Settings for a recorder session: the owner and helper window handles, the selection and
 * descriptor providers, the target application element, feature switches and a pause duration.
 * Through this interface only EnableConfirmSelection can be changed.
 */
using System;

using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Contracts;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal interface IRecorderOptions
    {
        IntPtr OwnerHandle { get; }
        IWindow HelperWindow { get; }
        IntPtr HelperWindowHandle { get; }
        ISelectionProvider SelectionProvider { get; }
        IDescriptorProvider DescriptorProvider { get; }
        IDescriptorElement Application { get; }
        bool EnableConfirmSelection { get; set; }
        bool EnableChangeAnchor { get; }
        bool EnableAddAnchor { get; }
        bool EnableActionPicker { get; }
        bool ChangeApplication { get; }
        bool SnapToApplication { get; }
        bool ReactToSelectionChanges { get; }
        bool AllowEmptySelection { get; }
        /// <summary>
        /// Its unit is not stated here.
        /// </summary>
        int PauseDuration { get; }
    }
}
