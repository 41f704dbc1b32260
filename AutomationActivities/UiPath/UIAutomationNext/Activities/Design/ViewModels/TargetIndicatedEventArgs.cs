/*
 * Carries an indicated target and its descriptor element to event handlers. UiNode casts the
 * descriptor to IRegionUpdateableDescriptorElement, so a null descriptor gives null while a
 * descriptor of another type makes the cast throw.
 */
using System;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    internal class TargetIndicatedEventArgs : EventArgs
    {
        public TargetIndicatedEventArgs(ITargetAnchorable target, ITargetDescriptorElement targetDescriptorElement)
        {
            Target = target;
            TargetDescriptorElement = targetDescriptorElement;
        }

        public ITargetAnchorable Target { get; }

        public IUiNodeX UiNode => ((IRegionUpdateableDescriptorElement)TargetDescriptorElement)?.NodeX;

        public ITargetDescriptorElement TargetDescriptorElement { get; }
    }
}
