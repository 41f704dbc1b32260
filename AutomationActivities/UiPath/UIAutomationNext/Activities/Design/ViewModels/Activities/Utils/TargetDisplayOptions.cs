/*
 * Holds display flags for a target, where the offset point and target details report true only
 * while IsVisible is also true.
 */
namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Utils
{
    internal class TargetDisplayOptions
    {
        public bool IsVisible { get; set; } = true;
        public bool CanSelectScope { get; set; } = true;
        private bool _canHaveOffsetPoint = true;
        /// <summary>
        /// Target details start off false, unlike the other flags, which default to true.
        /// </summary>
        private bool _canShowTargetDetails;
        public bool CanHaveOffsetPoint
        {
            get => IsVisible && _canHaveOffsetPoint;
            set => _canHaveOffsetPoint = value;
        }
        public bool CanShowTargetDetails
        {
            get => IsVisible && _canShowTargetDetails;
            set => _canShowTargetDetails = value;
        }
    }
}
