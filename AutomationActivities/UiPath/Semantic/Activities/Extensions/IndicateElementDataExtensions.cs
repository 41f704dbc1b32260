/*
 * Derives display labels, paths and a destination-reuse decision from indicated element data.
 */
using System.IO;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class IndicateElementDataExtensions
    {
        /// <summary>
        /// Falls back from title to file path, then URL, then application, and gives an empty
        /// string when all of them are null or when the data itself is null.
        /// </summary>
        public static string GetDisplayName(this IndicateElementData indicateElementData) =>
            indicateElementData?.Title ??
            indicateElementData?.FilePath ??
            indicateElementData?.Url ??
            indicateElementData?.Application ??
            string.Empty;

        public static string GetDisplayPath(this IndicateElementData indicateElementData) =>
            indicateElementData.FilePath ?? indicateElementData.Url;

        /// <summary>
        /// Returns the last path segment, so a file path that ends in report.xlsx gives
        /// report.xlsx.
        /// </summary>
        public static string GetFileName(this IndicateElementData indicateElementData) =>
            Path.GetFileName(indicateElementData.FilePath);

        /// <summary>
        /// Only an inferred detection type of Excel or GoogleSheet allows the destination to be
        /// reused.
        /// </summary>
        public static bool CanReuseDestination(this IndicateElementData indicateElementData) =>
            indicateElementData.InferredDetectionType is DetectionType.Excel or DetectionType.GoogleSheet;
    }
}
