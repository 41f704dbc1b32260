/*
 * Builds a TextExists with the shared target defaults and, when DesignerMetadata reports no
 * settings, a 3000 ms timeout. The base creates Target under that same condition, so it is set
 * there.
 */
namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="TextExists"/> activity.
/// </summary>
public sealed class TextExistsFactory : TargetActivityFactory<TextExists>
{
    public override TextExists Create(System.Windows.DependencyObject target, System.Windows.IDataObject dataObject)
    {
        TextExists activity = base.Create(target, dataObject);

        if (!DesignerMetadata.HasSettings)
        {
            activity.Target.TimeoutMS = 3000;
        }

        return activity;
    }
}
