/*
 * Base address kind; None is 0 and SemanticProxy is 1, both explicit.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum BaseAddressType
{
    None = 0,
    SemanticProxy = 1
}
