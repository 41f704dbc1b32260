using System.Activities;
using UiPath.Core.Activities.Attributes;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Selects several items of a list box.
    /// </summary>
    [TargetPurpose(ElementPurpose.SelectItem)]
    public class SelectMultipleItems : TargetAsyncActivity, IAlterIfDisabledActivity
    {
        public InArgument<string[]> MultipleItems { get; set; }
        /// <summary>
        /// AddToSelection decides whether MultipleItems joins the current selection or replaces it.
        /// </summary>
        public InArgument<bool> AddToSelection { get; set; }
        /// <summary>
        /// Required by IAlterIfDisabledActivity, which this class implements, as SelectItem does.
        /// </summary>
        public InArgument<bool> AlterIfDisabled { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
        public InArgument<int> DelayAfter { get; set; }
        public InArgument<int> DelayBefore { get; set; }
    }
}
