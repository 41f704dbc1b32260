/*
 * One group member: its raw element and its label text.
 */
namespace UiPath.Semantic.Activities.Models;

internal interface IGroupElementInfo
{
    IRawUiNodeElement Element { get; }

    string Label { get; }
}
