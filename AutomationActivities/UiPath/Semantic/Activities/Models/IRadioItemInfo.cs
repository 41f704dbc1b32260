/*
 * Radio group member that also reports whether it is selected.
 */
namespace UiPath.Semantic.Activities.Models;

internal interface IRadioItemInfo : IGroupElementInfo
{
    bool IsSelected { get; }
}
