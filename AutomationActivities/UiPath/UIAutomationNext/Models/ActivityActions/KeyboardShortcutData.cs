using System;
using System.Collections.Generic;
using System.Drawing;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.UIAutomationNext.Models.ActivityActions
{
    /// <summary>
    /// Key combinations sent to the element one after another.
    /// </summary>
    internal class KeyboardShortcutData : MousePositionData, IInputMethodActivityData
    {
        /// <summary>
        /// Sent one after another, with DelayBetweenShortcuts between them. The position and input
        /// method come from MousePositionData.
        /// </summary>
        public IEnumerable<string> Shortcuts { get; set; }

        public NClickMode ClickBeforeMode { get; set; }

        public bool ActivateBefore { get; set; }

        public int DelayBetweenKeys { get; set; }

        public int DelayBetweenShortcuts { get; set; }
    }
}
