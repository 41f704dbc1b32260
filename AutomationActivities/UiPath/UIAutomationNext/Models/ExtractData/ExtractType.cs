namespace UiPath.UIAutomationNext.Models.ExtractData;

/// <summary>
/// How a table is extracted: from indicated columns, or as a whole structure that the driver finds.
/// </summary>
public enum ExtractType
{
    Extract,
    Automatic,
    Structured,
    StructuredPlus,
    Full,
    ContentAnalyzer,
}
