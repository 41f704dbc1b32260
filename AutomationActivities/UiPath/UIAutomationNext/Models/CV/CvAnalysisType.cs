using System;

namespace UiPath.UIAutomationNext.Models.CV
{
    /// <summary>
    /// What a computer vision analysis of a screenshot is asked to detect; combined as flags.
    /// </summary>
    [Flags]
    internal enum CvAnalysisType
    {
        None = 0,
        Ocr = 1,
        UIElements = 2,
        Anchors = 4,
        Table = 8,
        TableStructure = 16,
        TableCells = 32,
        TextBoundsFromOcr = 64,
        Document = 128,
        OcrAndElementDetection = Ocr | UIElements,
        All = Ocr | UIElements | Anchors | Table | TableStructure | TableCells | TextBoundsFromOcr | Document,
    }
}
