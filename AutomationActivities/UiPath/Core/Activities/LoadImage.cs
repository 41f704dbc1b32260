using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Loads an image from a file.
    /// </summary>
    public class LoadImage : Activity
    {
        public InArgument<string> FileName { get; set; }
        public OutArgument<UiPath.Core.Image> Image { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
