/*
 * Holds the GUID string constants that identify detection and analysis strategies, some tagged
 * with StrategyInformationAttribute flags. GetStrategyIdentifiers uses reflection to list the
 * values of this class's public static fields that pass an attribute filter. The extension methods
 * sort a single id into popup, external-interference, timeout or recovered-target groups by
 * comparing it with fixed subsets of these constants.
 */
using System.Reflection;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

/// <summary>
/// Ids are compared with ==, which is ordinal and case-sensitive, so an id differing only in letter
/// case matches none of the groups below.
/// </summary>
internal static class StrategyIdentifiers
{
    #region Detection Strategy Identifiers

    public const string ExternalNormalAppCoversTarget = "6D2715A6-09B6-4B09-B52C-8FA18EA1A41B";
    public const string ExternalSystemUWPAppCoversTarget = "45A92F35-ECBD-41D5-AA52-E09D6232A156";
    public const string ExternalTopMostAppCoversTarget = "1B4094F1-04C7-42D4-B13B-F476142342E2";

    public const string InternalPopupWindowCoversApp = "40E56C79-AD3F-43F5-B1F2-1604F57A065E";
    public const string BrowserWaitForPageLoadStrategy = "071452DE-8494-46C0-80D3-85735D9A215E";
    public const string FindAlternativeOriginalTargetStrategy = "275B367D-12D9-4E08-B82D-B9306387E316";

    /// <summary>
    /// These three popup ids are the only detection ids flagged as applicable at design time.
    /// </summary>
    [StrategyInformation(DesignTimeApplicable = true)]
    public const string BrowserHtmlPopup = "377DFB00-40FB-4AA1-87C0-8A1615A8F240";
    [StrategyInformation(DesignTimeApplicable = true)]
    public const string BrowserNativePopup = "B9D67B27-7BC4-4977-9ECF-72E32A11C75C";
    [StrategyInformation(DesignTimeApplicable = true)]
    public const string DesktopAppModalPopup = "02205756-729A-4849-BA59-2403F986C48C";

    public const string ApplicationIsMinimized = "597ABABC-58F5-4C42-95B6-B6D8F5DEB696";

    #endregion

    #region Analysis Strategy Identifiers

    #region 1. For Broken Target Detection

    /// <summary>
    /// These eight alternative-target ids are exactly the set that IsRecoveredTargetDetection
    /// accepts.
    /// </summary>
    [StrategyInformation(DesignTimeApplicable = true, IsAlternativeTarget = true)] public const string AncestryTargetStrategy = "DC5BE90D-622B-4C2A-92FF-164959AC3CA1";
    [StrategyInformation(DesignTimeApplicable = true, IsAlternativeTarget = true)] public const string ComputerVisionTargetStrategy = "4893EDCC-524F-46EA-980E-1517AA16167A";
    [StrategyInformation(DesignTimeApplicable = true, IsAlternativeTarget = true)] public const string DisappearedTargetStrategy = "0F602E27-0BB3-4577-B42F-35B9CF9944C5";
    [StrategyInformation(DesignTimeApplicable = true, IsAlternativeTarget = true)] public const string FuzzyTargetStrategy = "C7958FBB-9B3D-4CD9-B7A0-FA063989B1F1";
    [StrategyInformation(DesignTimeApplicable = true, IsAlternativeTarget = true)] public const string MultipleNodesMatchTargetStrategy = "B3CC6F0A-88D6-4FC8-821A-DFDAC89DB5E1";
    [StrategyInformation(DesignTimeApplicable = true, IsAlternativeTarget = true)] public const string ResponsiveOrGeometricTargetStrategy = "AA72E319-8F9D-455F-98F6-BAACA69487F4";
    [StrategyInformation(DesignTimeApplicable = true, IsAlternativeTarget = true)] public const string SemanticTargetStrategy = "17295EE3-D9C9-4618-81DB-995EDE25DA36";
    [StrategyInformation(DesignTimeApplicable = true, IsAlternativeTarget = true)] public const string StrictSelectorTargetStrategy = "05D8BFA4-6898-46AD-89F5-9EBBC7E1E58A";
    /// <summary>
    /// Carries no attribute, so a filter that requires a flag excludes it.
    /// </summary>
    public const string SapGuiScriptingConfiguration = "5FC31820-DACA-4E51-98C1-03A281F28F50";
    #endregion

    public const string GenerateCloseMatchesStrategy = "45F0D233-691A-4808-8F22-BE2EF8952AF9";

    /// <summary>
    /// GetFields on the outer type does not return fields of nested types, so these two ids never
    /// appear in GetStrategyIdentifiers output.
    /// </summary>
    public static class HiddenStrategies
    {
        [StrategyInformation(IsHidden = true)] public const string RunningProcessesSnapshot = "AF15D6E9-9943-4A15-9A42-D3BAE8961B34";
        [StrategyInformation(IsHidden = true)] public const string SystemLoadSnapshot = "A37897C8-45B5-4221-A905-FE2113F1C9ED";
    }

    #endregion

    /// <summary>
    /// The filter receives null for fields without the attribute, so a filter that uses it without
    /// a null check throws on those fields. For example, a =&gt; a?.IsAlternativeTarget == true
    /// yields the eight broken-target ids.
    /// </summary>
    public static IEnumerable<string> GetStrategyIdentifiers(Func<StrategyInformationAttribute, bool> filter = null)
    {
        // A null or omitted filter accepts every field, including untagged ones.
        filter = filter ?? (_ => true);

        return typeof(StrategyIdentifiers)
            .GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
            .Where(f => filter(f.GetCustomAttribute<StrategyInformationAttribute>()))
            .Select(f => f.GetValue(null))
            .Cast<string>()
            .WhereNotNull();
    }
}

internal static class StrategyIdentifiersExtensions
{
    /// <summary>
    /// Besides the three design-time popup ids, this set also counts a minimized application and an
    /// internal popup window as popup detections.
    /// </summary>
    public static bool IsPopupDetection(this string id) =>
        StrategyIdentifiers.BrowserHtmlPopup == id ||
        StrategyIdentifiers.BrowserNativePopup == id ||
        StrategyIdentifiers.DesktopAppModalPopup == id ||
        StrategyIdentifiers.ApplicationIsMinimized == id ||
        StrategyIdentifiers.InternalPopupWindowCoversApp == id;

    public static bool IsExternalInterferenceDetection(this string id) =>
        StrategyIdentifiers.ExternalNormalAppCoversTarget == id ||
        StrategyIdentifiers.ExternalSystemUWPAppCoversTarget == id ||
        StrategyIdentifiers.ExternalTopMostAppCoversTarget == id;

    public static bool IsTimeoutDetection(this string id) =>
        StrategyIdentifiers.BrowserWaitForPageLoadStrategy == id ||
        StrategyIdentifiers.FindAlternativeOriginalTargetStrategy == id;

    /// <summary>
    /// Constant patterns in the switch work because each identifier is a compile-time const.
    /// </summary>
    public static bool IsRecoveredTargetDetection(this string id) =>
        id switch
        {
            StrategyIdentifiers.AncestryTargetStrategy or
            StrategyIdentifiers.ComputerVisionTargetStrategy or
            StrategyIdentifiers.DisappearedTargetStrategy or
            StrategyIdentifiers.FuzzyTargetStrategy or
            StrategyIdentifiers.MultipleNodesMatchTargetStrategy or
            StrategyIdentifiers.ResponsiveOrGeometricTargetStrategy or
            StrategyIdentifiers.SemanticTargetStrategy or
            StrategyIdentifiers.StrictSelectorTargetStrategy => true,

            _ => false
        };
}
