/*
 * Links input fields to text labels as their automatic anchors, using the geometric matcher behind
 * IAnchor2Service. For each supplied anchor description, it builds a container whose target
 * candidates are the areas of every input without a strong anchor and whose anchor candidates are
 * the areas of text elements whose text equals the expected label. The first match the service
 * returns is mapped back to elements by comparing areas. The matched label is flagged as used as
 * an anchor and attached to the matched input as its main anchor.
 */
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Anchor2;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Services;

internal class DOMAnchor2Service : IDOMAnchor2Service
{
    private readonly IAnchor2Service _anchor2Service;

    public DOMAnchor2Service(IAnchor2Service anchor2Service)
    {
        _anchor2Service = anchor2Service;
    }

    public void SetAutoAnchors(IEnumerable<ElementAnchorData> elementsAnchorData, IEnumerable<DOMRawUiNodeElement> elements)
    {
        // Computed once before the loop, so every anchor description competes over the same
        // inputs; inputs that already have a strong anchor never take part.
        var inputElements = elements.Where(e => e.IsInput() && e.Anchor.IsStrongAnchor() is false).ToArray();

        elementsAnchorData.ForEach(anchorData =>
        {
            // The stored target and anchor areas describe the relation to reproduce; the candidate
            // areas added to these objects below are what the matcher searches.
            var targetInfo = new TargetInfo(anchorData.TargetArea);
            var anchorInfo = new AnchorInfo(anchorData.AnchorArea, AnchorType.Auto);
            var anchor2Container = new Anchor2Container()
            {
                Target = targetInfo,
                Version = Anchor2Version.Version_1_0,
                IsResponsiveEnabled = false,
                RelationThresholdProvider = DomRelationThresholdProvider.Instance,
                DesignTimeRelationThresholdProvider = DomRelationThresholdProvider.Instance,
            };
            anchor2Container.AddAnchor(anchorInfo);

            // Set inputs as targets
            foreach (var input in inputElements)
            {
                // Each candidate is only an area, so an input is recovered after matching by
                // comparing its Area with the matched region.
                targetInfo.AddMatch(input.Area);
            }

            // Exact match on anchor text
            var anchorCandidates = elements.Where(e =>
                e.ElementType == UIElementType.Text && e.Text == anchorData.AnchorText).ToArray();

            // Set text labels as anchor candidates
            foreach (var anchorCandidate in anchorCandidates)
            {
                anchorInfo.AddMatch(anchorCandidate.Area);
            }

            // When there are several matches, only the first one is used.
            var matches = _anchor2Service.GetMatches(anchor2Container).ToArray();

            if (matches.Any())
            {
                // Get the input the algorithm matched
                var bestMatchedInput = inputElements.FirstOrDefault(input => input.Area == matches[0].Target.Region);
                // An input with no area equal to the matched target leaves bestMatchedInput null,
                // and the same holds for the anchor; the lines below dereference both without a
                // check.
                var bestMatchedAnchor = anchorCandidates.FirstOrDefault(anchorCandidate =>
                    anchorCandidate.Area == matches[0].Anchors[0].Region);

                // The label's DOM element is flagged, so it is recorded as an anchor.
                bestMatchedAnchor!.DOMElement.IsUsedAsAnchor = true;

                // An AutoAnchorDescriptor of type Anchor2Relation is built and passed to
                // AddMainAnchor on the input.
                var mainAnchor = new AutoAnchorDescriptor(bestMatchedAnchor, AutoAnchorType.Anchor2Relation, true);
                bestMatchedInput!.AddMainAnchor(mainAnchor);
            }
        });
    }
}
