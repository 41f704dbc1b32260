using System.Activities;
using UiPath.Shared.ObjectLibrary;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// The image a classic image activity looks for.
    /// </summary>
    public class ImageTarget : IObjectReference
    {
        public InArgument<double> Accuracy { get; set; }
        public InArgument<UiPath.Core.Image> Image { get; set; }
        public string TargetImageBase64 { get; set; }
        public double InitialScalingFactor { get; set; }

        public string Reference { get; set; }
        public string ContentHash { get; set; }

        internal static SerializationInfo SerializationInfo { get; } = new SerializationInfo("ImageTarget");

        IObjectReference IObjectReference.ShallowCopy() => (ImageTarget)MemberwiseClone();
    }
}
