using System;
using System.Collections.Generic;
using System.Drawing;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts.ActivityActions
{
    /// <summary>
    /// An action that acts through an input method: hardware events, simulated events, window messages ...
    /// </summary>
    internal interface IInputMethodActivityData : IActivityData
    {
        InputMethod InputMethod { get; set; }
    }
}
