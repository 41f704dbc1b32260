using System.Activities;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;

namespace UiPath.UIAutomationNext.Models.ActivityActions
{
    /// <summary>
    /// What an activity hands to the action it runs: itself, the element, and the time the action
    /// may take, in milliseconds. The governance rules read it before the action runs.
    /// </summary>
    internal class ActivityData : IActivityData
    {
        public Activity Activity { get; set; }

        public IUiNodeX NodeX { get; set; }

        public int Timeout { get; set; }

        /// <summary>
        /// A shallow copy: the activity and the node stay shared with the original.
        /// </summary>
        public ActivityData ShallowCopy() => (ActivityData)MemberwiseClone();
    }
}
