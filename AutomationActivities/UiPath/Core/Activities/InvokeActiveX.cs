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
        /// <summary>The control's type information as the driver gave it when it was indicated.</summary>
        public string ActiveXTypeInfo { get; set; }
        /// <summary>The methods of the control, offered to pick MethodName from.</summary>
        public List<string> MethodItems { get; set; }
        public InArgument<string> MethodName { get; set; }
        public InvokeType InvokeType { get; set; }
        public Dictionary<string,Argument> Arguments { get; set; }
        public OutArgument<object> Result { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
