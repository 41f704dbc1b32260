using UiPath.UIAutomationNext.Contracts.ActivityActions;

namespace UiPath.UIAutomationNext.Models.ActivityActions
{
    internal class GoToUrlData : ActivityData, IGoToUrlData
    {
        /// <summary>
        /// Held as given, with no parsing here.
        /// </summary>
        public string Url { get; set; }
    }
}
