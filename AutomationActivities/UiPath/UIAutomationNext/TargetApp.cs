using System.Activities;
using System.Drawing;
using UiPath.Shared.Activities;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// The application of an application card as the workflow stores it: how its window is found
    /// and how it is started, its values given as arguments of the card.
    /// </summary>
    public class TargetApp : IObjectReference
    {
        [LocalizedDisplayName(nameof(Resources.PropertySelector))]
        public InArgument<string> Selector { get; set; }

        [LocalizedDisplayName(nameof(Resources.PropertyUrl))]
        public InArgument<string> Url { get; set; }

        [LocalizedDisplayName(nameof(Resources.PropertyFilePath))]
        public InArgument<string> FilePath { get; set; }

        [LocalizedDisplayName(nameof(Resources.PropertyArguments))]
        public InArgument<string> Arguments { get; set; }

        public InArgument<string> WorkingDirectory { get; set; }

        public string Title { get; set; }

        public string InformativeScreenshot { get; set; }

        public string IconBase64 { get; set; }

        /// <summary>
        /// The object repository entry the application comes from.
        /// </summary>
        public string Reference { get; set; }

        public string ContentHash { get; set; }

        public NBrowserType BrowserType { get; set; }

        public bool IsExactTitleEnabled { get; set; }

        public Rectangle Area { get; set; }

        public NTargetAppVersion Version { get; set; }

        public bool HasObjectLibraryContent() => !string.IsNullOrEmpty(Reference);

        IObjectReference IObjectReference.ShallowCopy() => (TargetApp)MemberwiseClone();

        /// <summary>
        /// The two describe the same screen of the object library: the same window selector, page,
        /// program, arguments, folder, browser, title matching and area.
        /// </summary>
        public bool ObjectLibraryEquals(TargetApp other) =>
            other != null
            && Selector.AsString() == other.Selector.AsString()
            && Url.AsString() == other.Url.AsString()
            && FilePath.AsString() == other.FilePath.AsString()
            && Arguments.AsString() == other.Arguments.AsString()
            && WorkingDirectory.AsString() == other.WorkingDirectory.AsString()
            && BrowserType == other.BrowserType
            && IsExactTitleEnabled == other.IsExactTitleEnabled
            && Area == other.Area;

        /// <summary>
        /// Makes the arguments of the application arguments of the card that holds it.
        /// </summary>
        public void CacheMetadata(NativeActivityMetadata metadata)
        {
            AddArgument(metadata, nameof(Selector), Selector);
            AddArgument(metadata, nameof(Url), Url);
            AddArgument(metadata, nameof(FilePath), FilePath);
            AddArgument(metadata, nameof(Arguments), Arguments);
            AddArgument(metadata, nameof(WorkingDirectory), WorkingDirectory);
        }

        private static void AddArgument(NativeActivityMetadata metadata, string name, InArgument<string> argument)
        {
            if (argument == null)
            {
                return;
            }

            var runtimeArgument = new RuntimeArgument(nameof(TargetApp) + name, typeof(string), ArgumentDirection.In);
            metadata.Bind(argument, runtimeArgument);
            metadata.AddArgument(runtimeArgument);
        }
    }
}
