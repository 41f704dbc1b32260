using System.Activities;
using UiPath.Shared.ObjectLibrary;

namespace UiPath.Core.Activities.ScopeActivities
{
    /// <summary>
    /// The object library entry of the application an open application activity opens.
    /// </summary>
    public class TargetAppReference : IObjectReference, IHasSelector
    {
        public InArgument<string> Selector { get; set; }
        public InArgument<string> FileName { get; set; }
        public string InformativeScreenshot { get; set; }
        public string Reference { get; set; }
        public string ContentHash { get; set; }

        internal static SerializationInfo SerializationInfo { get; } = new SerializationInfo("TargetApplication");

        public static TargetAppReference FromOpenApplication(OpenApplication openApplication)
        {
            return openApplication == null ? null : new TargetAppReference
            {
                Selector = openApplication.Selector,
                FileName = openApplication.FileName,
                InformativeScreenshot = openApplication.InformativeScreenshot,
                Reference = openApplication.Reference,
                ContentHash = openApplication.ContentHash,
            };
        }

        internal TargetAppReference ShallowCopy() => (TargetAppReference)MemberwiseClone();

        IObjectReference IObjectReference.ShallowCopy() => ShallowCopy();
    }
}
