using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Frameworks.SAP.Models;

/// <summary>
/// A rule of SAP matching: elements whose type attribute holds one of the Values are of the given
/// element type (and, for dates, date and date part type).
/// </summary>
internal record SapAttributeMatching
{
    public string[] Values { get; set; }

    public UIElementType ElementType { get; set; }

    public DateTimeType DateTimeType { get; set; }

    public DateTimeComponentType DateTimeComponentType { get; set; }
}
