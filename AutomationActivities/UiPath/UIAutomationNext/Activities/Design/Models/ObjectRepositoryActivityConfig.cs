using UiPath.Shared.ObjectLibrary.ViewModels.DragDrop;

namespace UiPath.UIAutomationNext.Activities.Design.Models
{
    /// <summary>
    /// Which objects of the repository can be dropped on a targeting activity: UI elements.
    /// </summary>
    internal static class ObjectRepositoryActivityConfig
    {
        private const string ElementObjectType = "Element";

        public static SupportedObjectData Default { get; } = new SupportedObjectData { SupportedObjectType = ElementObjectType };

        /// <summary>
        /// The table extraction takes elements too; their extraction settings travel inside them.
        /// </summary>
        public static SupportedObjectData ExtractData { get; } = new SupportedObjectData { SupportedObjectType = ElementObjectType };
    }
}
