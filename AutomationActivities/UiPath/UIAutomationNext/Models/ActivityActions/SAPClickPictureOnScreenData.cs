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
    /// A click on a picture of an SAP screen, at an offset in it.
    /// </summary>
    internal class SAPClickPictureOnScreenData : ActivityData
    {
        public NKeyModifiers KeyModifiers { get; set; }

        public int PictureOffsetX { get; set; }

        public int PictureOffsetY { get; set; }

        public NClickType ClickType { get; set; }

        public bool AlterIfDisabled { get; set; }

        public bool ActivateBefore { get; set; }
    }
}
