/*
 * SAP UI variants. None is zero, the default value.
 */
namespace UiPath.Semantic.Activities.Frameworks.SAP.Models;

internal enum SAPVariant
{
    None,
    Fiori,
    WebGui,
    SuccessFactors
}
