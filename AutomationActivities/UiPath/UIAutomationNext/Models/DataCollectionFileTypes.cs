/*
 * String constants naming the file types used in data collection.
 */
namespace UiPath.UIAutomationNext.Models
{
    internal class DataCollectionFileTypes
    {
        public const string File = "File";
        public const string Image = "Image";
        public const string AIRException = "AIRException";
    }
}
