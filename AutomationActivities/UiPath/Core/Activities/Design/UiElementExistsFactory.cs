/*
 * Builds a UiElementExists with the shared target defaults and, when DesignerMetadata reports no
 * settings, a 3000 ms timeout. The base creates Target under that same condition.
 */
namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="UiElementExists"/> activity.
/// </summary>
public class UiElementExistsFactory : TargetActivityFactory<UiElementExists>
{
    public override UiElementExists Create(System.Windows.DependencyObject target, System.Windows.IDataObject dataObject)
    {
        var activity = base.Create(target, dataObject);

        if (!DesignerMetadata.HasSettings)
        {
            activity.Target.TimeoutMS = 3000;
        }

        return activity;
    }
}
