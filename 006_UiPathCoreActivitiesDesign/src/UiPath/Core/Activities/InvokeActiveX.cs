using System.Activities;
using System.Collections.Generic;
using UiPath.Core.Activities.Attributes;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Calls a method of an ActiveX control.
    /// </summary>
    [TargetPurpose(ElementPurpose.ActiveX)]
    public class InvokeActiveX : TargetAsyncActivity
    {
        public Dictionary<string,Argument> Arguments { get; set; }
        public OutArgument<object> Result { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
