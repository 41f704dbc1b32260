/*
 * Builds an ImageFound with the shared target defaults. With no designer settings, TimeoutMS
 * becomes 3000; the base creates Target under that same condition, so it is non-null there.
 */
namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Factory for the <see cref="ImageFound"/> activity.
    /// </summary>
    public sealed class ImageFoundFactory : TargetActivityFactory<ImageFound>
    {
        public override ImageFound Create(System.Windows.DependencyObject target, System.Windows.IDataObject dataObject)
        {
            var activity = base.Create(target, dataObject);

            if (!DesignerMetadata.HasSettings)
            {
                activity.Target.TimeoutMS = 3000;
            }

            return activity;
        }
    }
}
