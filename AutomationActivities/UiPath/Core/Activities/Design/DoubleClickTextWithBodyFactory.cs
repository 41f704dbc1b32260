/*
 * Builds a ClickText with the shared target defaults, then switches it to a double click and
 * assigns a double-click display name from resources, both set after base.Create returns.
 */
namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Factory for the <see cref="ClickText"/> activity
    /// </summary>
    public sealed class DoubleClickTextWithBodyFactory : TargetActivityFactory<ClickText>
    {
        public override ClickText Create(System.Windows.DependencyObject target, System.Windows.IDataObject dataObject)
        {
            ClickText activity = base.Create(target, dataObject);
            activity.ClickType = ClickType.Double;
            activity.DisplayName = Activities.Properties.UiPath_Core_Activities.DoubleClickTextWithBodyFactoryDisplayName;
            return activity;
        }
    }
}
