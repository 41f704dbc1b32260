/*
 * Shared base for the target designer factories. It creates a new T and, when DesignerMetadata
 * reports no settings, ensures a Target exists with WaitForReady set to Interactive. Any activity
 * implementing IAlterIfDisabledActivity has AlterIfDisabled set to null either way.
 */
using System.Activities;
using System.Activities.Presentation;
using System.Windows;

namespace UiPath.Core.Activities.Design
{
    public abstract class TargetActivityFactory<T> : IActivityTemplateFactory<T>
        where T : Activity, ITargetActivity, new()
    {
        public virtual T Create(DependencyObject target, IDataObject dataObject)
        {
            T activity = new();
            if (!DesignerMetadata.HasSettings)
            {
                // ??= keeps any Target that the activity's constructor already created.
                activity.Target ??= new Target();
                activity.Target.WaitForReady = WaitForReady.Interactive;
            }
            if (activity is IAlterIfDisabledActivity alterIfDisabled)
            {
                alterIfDisabled.AlterIfDisabled = null;
            }
            return activity;
        }
    }
}
