using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// Tells the extract-data elements of the object repository from the plain ones.
    /// </summary>
    internal static class ExtractDataUtils
    {
        /// <summary>
        /// An element is an extract-data one when it keeps extraction metadata, or when its target
        /// was indicated for an extraction.
        /// </summary>
        public static bool IsExtractDataObject(IObjectReference data, string extractMetadata, LibraryObject libraryObject)
        {
            if (libraryObject == null)
            {
                return false;
            }

            return !string.IsNullOrWhiteSpace(extractMetadata)
                || (data as ObjectRepositoryTargetData)?.ActivityType == SelectionActivityType.ExtractData;
        }
    }
}
