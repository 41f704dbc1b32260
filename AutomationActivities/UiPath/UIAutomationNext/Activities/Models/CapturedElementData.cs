/*
 * Holds one captured UI element: its node, element type, raw object and area. Only Area can change
 * after initialization.
 */
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Models
{
    class CapturedElementData : ICapturedElementData
    {
        public IUiNodeX Node { get; init; }
        public UIElementType ElementType { get; init; }
        public Rectangle Area { get; set; }
        public object RawElement { get; init; }
    }
}
