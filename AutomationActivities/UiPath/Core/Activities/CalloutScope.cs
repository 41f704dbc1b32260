using System.Activities;
using System.Drawing;
using System;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Shows a form built by its child activity next to a UI element.
    /// </summary>
    public class CalloutScope : TargetAsyncActivity
    {
        public ActivityFunc<Rectangle,IntPtr,System.Threading.Tasks.Task> CalloutForm { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
