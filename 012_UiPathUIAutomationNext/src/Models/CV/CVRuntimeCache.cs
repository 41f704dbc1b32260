using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Models.CV
{
    /// <summary>
    /// What computer vision found on one image: its elements, tables and words.
    /// </summary>
    internal class CVRuntimeCache
    {
        public IReadOnlyList<CvElementData> Elements { get; set; } = [];

        public IReadOnlyCollection<CvTableData> Tables { get; set; } = [];

        /// <summary>The words of the image, those of the OCR and of the detected text joined.</summary>
        public IEnumerable<WordInfoModel> MergedWords { get; set; } = [];

        /// <summary>
        /// The text that OCR read in the image, with its words; null when OCR was not asked for.
        /// </summary>
        public ScrapeResultModel ScrapeResult { get; set; }
    }
}
