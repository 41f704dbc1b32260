/*
 * Filters items by portability: no filter, portable only, or non-portable only.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Models
{
    internal enum PortableFilter
    {
        None,
        IsPortable,
        IsNonPortable
    }
}
