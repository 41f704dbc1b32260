/*
 * Switches for DOM processing: highlighting, which kinds of anchors are enabled, CV element
 * detection, grouping, full extraction and which web attributes to use.
 */
namespace UiPath.Semantic.Activities.Models
{
    internal class DOMSettings
    {
        public bool HighlightElements { get; set; }
        public bool HighlightOnlyRelevantElements { get; set; }
        /// <summary>
        /// Every Enable flag except EnableFullExtraction defaults to true, and both highlighting
        /// flags default to false.
        /// </summary>
        public bool EnableAutoAnchors { get; set; } = true;
        public bool EnableGeometricAnchors { get; set; } = true;
        public bool EnableDOMRelationsAnchors { get; set; } = true;
        public bool EnableCVElementDetection { get; set; } = true;
        public bool EnableGroups { get; set; } = true;
        public bool EnableFullExtraction { get; set; }
        public string[] WebAttributes { get; set; } = { "tag", "type", "class" };
    }
}
