using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UiPath.UIAutomationNext.Activities.Design.Recorder;
using UiPath.UIAutomationNext.Extensions;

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

        /// <summary>The id under which the computer vision service keeps the image.</summary>
        public string ImageId { get; set; }

        /// <summary>
        /// What the analysis found in the region: the detected element that shares the most of
        /// its area with it, and the words that lie mostly inside it, as one text. Null when
        /// neither is there.
        /// </summary>
        public CvElementSelectionResult GetCvElementInfo(Rectangle region)
        {
            var element = Elements
                .Select(e => (Element: e, Share: e.ClientRegion.IntersectionArea(region) / (e.ClientRegion.Area() + region.Area() - e.ClientRegion.IntersectionArea(region))))
                .Where(e => e.Share > 0)
                .OrderByDescending(e => e.Share)
                .Select(e => e.Element)
                .FirstOrDefault();
            var words = MergedWords
                .Where(w => w.ClientRegion.Overlaps(region, 0.5))
                .OrderBy(w => w.ClientRegion.Top).ThenBy(w => w.ClientRegion.Left)
                .ToList();
            if (element == null && words.Count == 0)
            {
                return null;
            }

            var text = words.Count == 0 ? null : new OcrElementData
            {
                Text = string.Join(" ", words.Select(w => w.Text)),
                ClientRegion = words.Select(w => w.ClientRegion).Aggregate(Rectangle.Union),
                AbsoluteRegion = words.Select(w => w.AbsoluteRegion).Aggregate(Rectangle.Union),
            };
            var found = (CoreElementData)element ?? text;
            return new CvElementSelectionResult
            {
                CVElement = new CvElementInfo
                {
                    Element = element,
                    Text = text,
                    ImageId = ImageId,
                    ClientRegion = found.ClientRegion,
                    AbsoluteRegion = found.AbsoluteRegion,
                }
            };
        }
    }
}
