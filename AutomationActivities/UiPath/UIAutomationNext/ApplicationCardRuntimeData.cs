/*
 * Holds the runtime state of an application card: its attached main window, target application,
 * window cache, attach mode and per-card options. All of it is plain settable properties, with one
 * value derived from the others.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext
{
    internal sealed class ApplicationCardRuntimeData : IApplicationCardRuntimeData
    {
        public IAttachedWindow MainWindow { get; set; }

        public string LiveSelector { get; set; }

        public ITargetApp TargetApplication { get; set; }
        
        /// <summary>
        /// This is derived, not stored. With no TargetApplication it falls back to HardwareEvents,
        /// so reading it never needs a null check first.
        /// </summary>
        public NInteractionMode InteractionMode => TargetApplication?.InteractionMode ?? NInteractionMode.HardwareEvents;
        
        public IApplicationWindowCache ApplicationWindowCache { get; set; }

        public NAppAttachMode AttachMode { get; set; }

        public object ExistingUIAContext { get; set; }

        // can be desktopX or winX when no window is available
        public IUiNodeX TopParent { get; set; }

        public bool IsCloseEnabled { get; set; }

        /// <summary>
        /// Starts as true, so a card whose caller never sets this keeps fuzzy title matching on.
        /// </summary>
        public bool EnableFuzzyTitle { get; set; } = true;

        /// <summary>The application attribute of the card's window.</summary>
        public string AttributeApp { get; set; }

        public string Identifier { get; set; }

        public string DisplayName { get; set; }

        public bool IsBackgroundMode { get; set; }

        public Activities.NApplicationCardVersion Version { get; set; }

        public NHealingAgentBehavior HealingAgentBehavior { get; set; }

        public double? ScaleFactor { get; set; }

        /// <summary>The OCR engine that the card runs for its activities.</summary>
        public Models.OCREngineData OCREngine { get; set; }
    }
}
