/*
 * Mutable implementation of IRecorderOptions in which every property has a public setter. Callers
 * fill it in, for example with an object initializer, and pass it on as the read-only interface.
 */
using System;

using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.Shared.Recorder.Main
{
    internal class RecorderOptions : IRecorderOptions
    {
        public IntPtr OwnerHandle { get; set; }
        public IWindow HelperWindow { get; set; }
        public IntPtr HelperWindowHandle { get; set; }
        public ISelectionProvider SelectionProvider { get; set; }
        public IDescriptorProvider DescriptorProvider { get; set; }
        public IDescriptorElement Application { get; set; }
        public bool EnableConfirmSelection { get; set; }
        public bool EnableChangeAnchor { get; set; }
        public bool EnableAddAnchor { get; set; }
        public bool EnableActionPicker { get; set; }
        public bool ChangeApplication { get; set; }
        /// <summary>
        /// Snapping to the application and allowing an empty selection default to true. Every other
        /// switch starts false, and both handles start as IntPtr.Zero.
        /// </summary>
        public bool SnapToApplication { get; set; } = true;
        public bool ReactToSelectionChanges { get; set; }
        public bool AllowEmptySelection { get; set; } = true;
        /// <summary>
        /// Defaults to 5.
        /// </summary>
        public int PauseDuration { get; set; } = 5;

        public RecorderOptions()
        { }
    }
}
