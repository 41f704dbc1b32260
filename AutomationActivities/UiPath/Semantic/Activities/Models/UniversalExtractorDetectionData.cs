/*
 * Detection data for a universal extractor: a base64 image and its size, optional PDF info, the
 * prepare response, and page details.
 */
using System;
using System.Drawing;
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models
{
    internal class UniversalExtractorDetectionData : IDetectionData
    {
        public PdfInfo PdfInfo { get; init; }
        public string ImageBase64 { get; init; }
        public Size ImageSize { get; init; }
        /// <summary>
        /// These members have setters while the image fields are init-only, so they can be filled
        /// in after construction.
        /// </summary>
        public string PrepareResponse { get; set; }
        public string DUProjectId { get; set; }
        public bool IsPrepareFromText { get; set; }
        public Size[] ReceivedPageSizes { get; set; }
        public FilePageRange FilePageRange { get; set; }
        public UniversalExtractorType Type { get; init; }

        /// <summary>
        /// True when PdfInfo differs from its type's default; for a class type that means it is not
        /// null.
        /// </summary>
        public bool HasPdf => PdfInfo != default;
    }
}
