/*
 * Field attribute that tags a field with one DetectionTypeSection value, fixed at construction and
 * exposed read-only through Section.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Attributes;

[AttributeUsage(AttributeTargets.Field)]
internal class DetectionTypeSectionAttribute : Attribute
{
    public DetectionTypeSectionAttribute(DetectionTypeSection section)
    {
        Section = section;
    }

    public DetectionTypeSection Section { get; }
}
