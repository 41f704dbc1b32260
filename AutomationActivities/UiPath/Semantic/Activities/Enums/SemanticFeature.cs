/*
 * Ties each semantic feature to an AI unit consumption code string through AIUnitConsumptionCode.
 * None has no code. Five codes use the "UIA." prefix, and JarvisCopyPaste uses a "Jarvis." code.
 */
using UiPath.Semantic.Activities.Attributes;

namespace UiPath.Semantic.Activities.Enums;

internal enum SemanticFeature
{
    None,

    [AIUnitConsumptionCode("UIA.FillForm")]
    FillForm,

    [AIUnitConsumptionCode("UIA.SetValue")]
    SetValue,

    [AIUnitConsumptionCode("UIA.ExtractFormData")]
    ExtractFormData,

    [AIUnitConsumptionCode("UIA.DiscoveryUi")]
    DiscoveryUi,

    [AIUnitConsumptionCode("UIA.ClosePopup")]
    ClosePopup,

    [AIUnitConsumptionCode("Jarvis.SemanticCopyPasteFromRibbon")]
    JarvisCopyPaste
}
