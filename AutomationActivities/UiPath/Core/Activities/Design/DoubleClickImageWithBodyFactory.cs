/*
 * Builds a ClickImage with the shared target defaults, then switches it to a double click and
 * gives it a double-click display name from resources.
 */
namespace UiPath.Core.Activities.Design
{
    public sealed class DoubleClickImageWithBodyFactory : TargetActivityFactory<ClickImage>
    {
        public override ClickImage Create(System.Windows.DependencyObject target, System.Windows.IDataObject dataObject)
        {
            var activity = base.Create(target, dataObject);
            activity.ClickType = ClickType.Double;
            activity.DisplayName = Activities.Properties.UiPath_Core_Activities.DoubleClickImageWithBodyFactoryDisplayName;
            return activity;
        }
    }
}
