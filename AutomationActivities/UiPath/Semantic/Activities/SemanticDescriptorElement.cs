/*
 * Adapts a semantic element to the recorder's descriptor interfaces. The UI node and region start
 * as copies of the element's own, and the Update overloads can later replace either while Element
 * itself stays unchanged; Contains tests against the current region, not the element's original
 * one.
 */
using System;
using System.Drawing;
using UiPath.Semantic.Activities.Models;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities;

internal class SemanticDescriptorElement : ISemanticDescriptorElement, IRegionUpdateableDescriptorElement, IDescriptorElementWithRenderedArea, UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts.IDriverDescriptorElement
{
    public SemanticDescriptorElement(ISemanticElement element)
    {
        Element = element;
        NodeX = Element.UiNode;
        Region = Element.Region;
    }

    public ISemanticElement Element { get; }

    public IUiNodeX NodeX { get; private set; }

    public IUiNodeX UiNode => NodeX;

    public RectangleF Region { get; private set; }

    /// <summary>
    /// Always reports success, whatever the element.
    /// </summary>
    public SelectionResultCode SelectionResult => SelectionResultCode.Success;

    /// <summary>
    /// The element's highlight region serves as the rendered area only when its type's IsGroup
    /// returns true.
    /// </summary>
    bool IDescriptorElementWithRenderedArea.IsRenderedRegionEnabled => Element.ElementType.IsGroup();

    RectangleF IDescriptorElementWithRenderedArea.RenderedRegion => Element.HighlightRegion;

    public bool Contains(RectangleF toCheck) => Region.Contains(toCheck);

    public void Update(RectangleF region) => Region = region;

    public void Update(IUiNodeX nodeX) => NodeX = nodeX;
}
