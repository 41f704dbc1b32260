using System.Activities;
using UiPath.Core.Activities.Attributes;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Selects an item of a combo box or list box.
    /// </summary>
    [TargetPurpose(ElementPurpose.SelectItem)]
    public class SelectItem : TargetAsyncActivity, IAlterIfDisabledActivity
    {
        public InArgument<string> Item { get; set; }
        public InArgument<bool> AlterIfDisabled { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
        public InArgument<int> DelayAfter { get; set; }
        public InArgument<int> DelayBefore { get; set; }
    }
}
