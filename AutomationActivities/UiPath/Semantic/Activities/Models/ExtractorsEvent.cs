/*
 * Records detection types for an extractors event: two optional single values and a history array.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models;
internal class ExtractorsEvent
{
    public DetectionType? Classifier { get; set; }
    public DetectionType? Executed { get; set; }
    public DetectionType[] History { get; set; }
}
