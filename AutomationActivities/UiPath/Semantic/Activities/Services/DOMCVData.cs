/*
 * Holds one CV analysis result: the captured screen area, two base64 images, and the detected
 * elements and tables, whose arrays default to empty.
 */
using System;
using System.Drawing;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.Semantic.Activities.Services
{
    internal class DOMCVData
    {
        public Rectangle ImageArea { get; set; }
        public string ImageBase64 { get; set; }
        public string CVAnalysisImageBase64 { get; set; }
        public CvElementData[] Elements { get; set; } = Array.Empty<CvElementData>();
        public CvTableData[] Tables { get; set; } = Array.Empty<CvTableData>();
    }
}
