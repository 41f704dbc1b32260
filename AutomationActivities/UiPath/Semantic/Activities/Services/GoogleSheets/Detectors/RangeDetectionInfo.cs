/*
 * Mutable holder for a range's origin, requested and effective ranges, per-cell info, and whether
 * formatting was used for detection; it contains no logic.
 */
using UiPath.Semantic.Activities.Services.GoogleSheets.Helpers;
using UiPath.Semantic.Activities.Services.GoogleSheets.Models;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Detectors
{
    internal class RangeDetectionInfo
    {
        public CellRange Origin { get; set; }
        public CellRange RequestedRange { get; set; }
        public CellRange EffectiveRange { get; set; }
        public CellInfo[] Cells { get; set; }
        public bool UsedFormatForDetection { get; set; }
    }
}
