using System.Collections.Generic;
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.CV;
using UiPath.UIAutomationNext.Services.CV;

namespace UiPath.UIAutomationNext.Activities.Models
{
    /// <summary>
    /// What the scrolling extraction reads: the element and its top window, the area to cover
    /// inside the scope, how to scroll and wait, what was already read on the first screen, and
    /// the computer vision settings for the table variant.
    /// </summary>
    internal class ExtractContentRequest
    {
        /// <summary>The element to read; when set, the scope area and top parent are taken from it.</summary>
        public IUiNodeX Node { get; set; }

        /// <summary>The top window that receives the scroll input.</summary>
        public IUiNodeX TopParent { get; set; }

        /// <summary>The element's area on the screen.</summary>
        public Rectangle ScopeArea { get; set; }

        /// <summary>The area to read, relative to the scope area.</summary>
        public Rectangle AreaToCover { get; set; }

        /// <summary>Where the area to cover sits inside the element screenshot, when it is not at its origin.</summary>
        public Point? ElementOffset { get; set; }

        /// <summary>Shift of the scroll point from the centre of the area to cover.</summary>
        public Point ScrollOffset { get; set; }

        public InputMethod ScrollInputMethod { get; set; }

        /// <summary>Milliseconds to wait after a scroll before the screenshot; doubled when the screen lags.</summary>
        public int ScreenshotDelay { get; set; }

        public string RootElementScreenshotBase64 { get; set; }

        /// <summary>Words already read on the first screen.</summary>
        public IEnumerable<WordInfoModel> InitialWords { get; set; }

        /// <summary>The table already found on the first screen.</summary>
        public CvTableData InitialTable { get; set; }

        public int MaxTableScrollHeightInPixels { get; set; }

        public bool UseOCR { get; set; }

        public OCREngineData OCREngine { get; set; }

        public ServerSettings ServerSettings { get; set; }

        public bool AddHeaders { get; set; }

        public bool IgnoreEmptyRows { get; set; }

        public bool CanUseComputerVisionElementData { get; set; }

        public ICVImageLogger CVLogger { get; set; }
    }
}
