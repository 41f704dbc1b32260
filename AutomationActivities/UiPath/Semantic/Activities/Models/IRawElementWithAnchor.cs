/*
 * Raw element extended with an anchor, which is itself a raw element.
 */
namespace UiPath.Semantic.Activities.Models;
internal interface IRawElementWithAnchor : IRawElement
{
    IRawElement Anchor { get; }
}
