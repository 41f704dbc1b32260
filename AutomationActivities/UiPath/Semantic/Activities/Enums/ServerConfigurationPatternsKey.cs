/*
 * Maps each pattern set to an XML resource file through ResourcePath. Every member except None has
 * one file. All files are named after their member, plus the .xml extension.
 */
using UiPath.UIAutomationNext.Attributes;

namespace UiPath.Semantic.Activities.Enums;

internal enum ServerConfigurationPatternsKey
{
    None,

    [ResourcePath("GenericPatterns.xml")]
    GenericPatterns,

    [ResourcePath("BambooHrPatterns.xml")]
    BambooHrPatterns,

    [ResourcePath("JiraPatterns.xml")]
    JiraPatterns,

    [ResourcePath("ConcurPatterns.xml")]
    ConcurPatterns,

    [ResourcePath("SharepointPatterns.xml")]
    SharepointPatterns,

    [ResourcePath("WorkdayPatterns.xml")]
    WorkdayPatterns,

    [ResourcePath("SalesForcePatterns.xml")]
    SalesForcePatterns,

    [ResourcePath("NetSuitePatterns.xml")]
    NetSuitePatterns,

    [ResourcePath("SapSuccessFactorsPatterns.xml")]
    SapSuccessFactorsPatterns
}
