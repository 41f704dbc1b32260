/*
 * Carries what is known about one target element: the wrapped ITarget, its current screen region,
 * node, text and item options, search step, and SAP table and tree details. Every property except
 * Element is settable, so callers fill it in step by step. Update and the Region setter do the
 * same thing.
 */
using System;
using System.Drawing;
using System.Linq;
using UiPath.Shared.Recorder;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext
{
    internal class TargetDescriptorElement : ITargetDescriptorElement
    {
        public TargetDescriptorElement(ITarget element)
        {
            Element = element;
        }

        public RectangleF Region { get; set; }

        /// <summary>
        /// Takes the region the element was resized or moved to.
        /// </summary>
        public void Update(RectangleF region) => Region = region;

        /// <summary>
        /// Fixed at construction; only the descriptive data around it can change.
        /// </summary>
        public ITarget Element { get; }

        public string[] Items { get; set; }

        public IUiNodeX NodeX { get; set; }

        public IGetTextResult[] TextOptions { get; set; }

        public TargetSearchSteps Step { get; set; }

        public Models.CV.CvTableData CvTable { get; set; }

        public ISelectItemInfo SelectItemInfo { get; set; }

        /// <summary>
        /// The native events of the element that an event trigger can wait for.
        /// </summary>
        public string[] NativeEvents { get; set; }

        public ISAPCellProperties SAPCellProperties { get; set; }

        public ISAPALVTreeNodeInfo ALVTreeNodeInfo { get; set; }

        public ISAPALVHierarchicalTableNodeInfo TableNodeInfo { get; set; }

        /// <summary>
        /// Reports false when no select-item info was attached, instead of failing on null.
        /// </summary>
        public bool IsSelectItemAvailable() => SelectItemInfo?.IsSelectionPossible ?? false;

        /// <summary>
        /// True only when toCheck lies fully inside the current Region, which Update may have moved
        /// since the element was built.
        /// </summary>
        public bool Contains(RectangleF toCheck)
        {
            return Region.Contains(toCheck);
        }
    }
}
