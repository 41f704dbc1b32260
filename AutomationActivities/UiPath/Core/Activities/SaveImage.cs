using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Saves an image to a file.
    /// </summary>
    public class SaveImage : Activity
    {
        public InArgument<string> FileName { get; set; }
        public InArgument<UiPath.Core.Image> Image { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
