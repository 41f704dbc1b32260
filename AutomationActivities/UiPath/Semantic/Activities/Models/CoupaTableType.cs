/*
 * Coupa table layouts. None is zero, the default value.
 */
namespace UiPath.Semantic.Activities.Models;

internal enum CoupaTableType
{
    None = 0,
    PureHtml,
    InvoicePayments,
    CollectionOfFormElements,
    InvoiceLines
}
