/*
 * Names the groups that DetectionType members are sorted into, with fixed values 0 to 4. Each
 * group reuses the display key of the DetectionType member it holds, except SpecificDocuments,
 * which has a key of its own.
 */
using UiPath.UIAutomationNext.Attributes;
using Localization = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.Semantic.Activities.Enums;

internal enum DetectionTypeSection
{
    [LocalizedDisplayName(nameof(Localization.SpecificDocuments))]
    SpecificDocuments = 0,
    [LocalizedDisplayName(nameof(Localization.DetectionTypeQuestionAnswer))]
    SemiStructured = 1,
    [LocalizedDisplayName(nameof(Localization.UniversalExtractor))]
    UniversalExtractor = 2,
    [LocalizedDisplayName(nameof(Localization.DetectionTypeGPT))]
    PlainText = 3,
    [LocalizedDisplayName(nameof(Localization.DetectionTypeTextract))]
    KeyValuePair = 4
}
