/*
 * Maps each server configuration key to a JSON resource file through ResourcePath. None,
 * GoogleSheets, AuthConfig and CoupaConfig carry no ResourcePath, so they have no file named here.
 */
using UiPath.UIAutomationNext.Attributes;

namespace UiPath.Semantic.Activities.Enums;

internal enum ServerConfigurationKey
{
    None,

    [ResourcePath("ApplicationScreenshotDefinition.json")]
    ApplicationScreenshotDefinition,

    /// <summary>
    /// GoogleSheets has no ResourcePath, unlike the keys around it.
    /// </summary>
    GoogleSheets,

    [ResourcePath("WorkdayConfig.json")]
    WorkdayConfig,

    [ResourcePath("PdfViewers.json")]
    PdfViewers,

    [ResourcePath("MailViewers.json")]
    MailViewers,

    [ResourcePath("SAPConfig.json")]
    SAPConfig,

    AuthConfig,

    [ResourcePath("DOMExtractorConfig.json")]
    DOMExtractorConfig,

    [ResourcePath("BambooHrConfig.json")]
    BambooHrConfig,

    CoupaConfig,

    [ResourcePath("DynamicsConfig.json")]
    DynamicsConfig,

    [ResourcePath("SingleInputAppsConfig.json")]
    SingleInputAppsConfig,

    [ResourcePath("HealingAgentConfig.json")]
    HealingAgentConfig
}
