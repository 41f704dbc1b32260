/*
 * Two Click factories: one keeps the shared target defaults, the other adds a double click and a
 * resource display name.
 */
namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Factory for the <see cref="Click"/> activity.
    /// </summary>
    public sealed class ClickFactory : TargetActivityFactory<Click>
    {
    }

    public sealed class DoubleClickWithBodyFactory : TargetActivityFactory<Click>
    {
        public override Click Create(System.Windows.DependencyObject target, System.Windows.IDataObject dataObject)
        {
            Click activity = base.Create(target, dataObject);
            // Set after base.Create has applied the shared target defaults.
            activity.ClickType = ClickType.Double;
            activity.DisplayName = Activities.Properties.UiPath_Core_Activities.DoubleClickWithBodyFactoryDisplayName;
            return activity;
        }
    }
}
