using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Moves and resizes a window.
    /// </summary>
    public class MoveWindow : BaseWindow
    {
        public InArgument<int> X { get; set; }
        public InArgument<int> Y { get; set; }
        public InArgument<int> Width { get; set; }
        public InArgument<int> Height { get; set; }
    }
}
