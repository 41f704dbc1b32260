using System.Activities;
using System.Drawing;
using UiPath.Shared.ObjectLibrary;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Where a classic activity acts: a selector, a found element or a region.
    /// </summary>
    public class Target : IObjectReference, IHasSelector
    {
        public InArgument<Rectangle> ClippingRegion { get; set; }
        public InArgument<UiElement> Element { get; set; }
        public InArgument<string> Selector { get; set; }
        public InArgument<int> TimeoutMS { get; set; }
        public WaitForReady WaitForReady { get; set; }
        public string InformativeScreenshot { get; set; }
        public string Reference { get; set; }
        public string ContentHash { get; set; }

        internal static SerializationInfo SerializationInfo { get; } = new SerializationInfo("TargetAnchorable", "PartialTarget");

        internal Target ShallowCopy() => (Target)MemberwiseClone();

        IObjectReference IObjectReference.ShallowCopy() => ShallowCopy();
    }
}
