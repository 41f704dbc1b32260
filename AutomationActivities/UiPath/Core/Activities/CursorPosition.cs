using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Where the cursor goes on the found element.
    /// </summary>
    public class CursorPosition
    {
        public InArgument<int> OffsetX { get; set; }
        public InArgument<int> OffsetY { get; set; }
        public Position Position { get; set; }
    }
}
