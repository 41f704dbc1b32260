/*
 * Dotted string constants, each a prefix joined to an operation name; callers must match these
 * exact, case-sensitive strings.
 */
namespace UiPath.Semantic.Activities;

internal static class AIUnitsConsumptionCodes
{
    public const string JarvisSemanticCopyPasteFromRibbon = "Jarvis.SemanticCopyPasteFromRibbon";
    public const string UIAFillForm = "UIA.FillForm";
    public const string UIAExtractFormData = "UIA.ExtractFormData";
    public const string UIASetValue = "UIA.SetValue";
    public const string UIAClosePopup = "UIA.ClosePopup";
}
