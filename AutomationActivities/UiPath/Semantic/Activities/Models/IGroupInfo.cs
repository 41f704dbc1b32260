/*
 * Grouped elements with a label element, a parent element, label text and a member list.
 */
namespace UiPath.Semantic.Activities.Models;

internal interface IGroupInfo
{
    IRawUiNodeElement Label { get; }

    IRawUiNodeElement Parent { get; }

    string TextLabel { get; }

    IEnumerable<IGroupElementInfo> Elements { get; }
}
