/*
 * Builds a Highlight with the shared target defaults and, only when DesignerMetadata reports no
 * settings, a HighlightTime of 1000.
 */
namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="Highlight"/> activity.
/// </summary>
public sealed class HighlightFactory : TargetActivityFactory<Highlight>
{
    public override Highlight Create(System.Windows.DependencyObject target, System.Windows.IDataObject dataObject)
    {
        Highlight activity = base.Create(target, dataObject);

        if (!DesignerMetadata.HasSettings)
        {
            activity.HighlightTime = 1000;
        }

        return activity;
    }
}
