/*
 * Builds an ExtractData with the shared target defaults. When DesignerMetadata reports no
 * settings, it also sets DelayBetweenPagesMS to 300 and turns SimulateClick off.
 */
namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="ExtractData"/> activity.
/// </summary>
public sealed class ExtractDataFactory : TargetActivityFactory<ExtractData>
{
    public override ExtractData Create(System.Windows.DependencyObject target, System.Windows.IDataObject dataObject)
    {
        ExtractData activity = base.Create(target, dataObject);

        if (!DesignerMetadata.HasSettings)
        {
            activity.DelayBetweenPagesMS = 300;
            activity.SimulateClick = false;
        }

        return activity;
    }
}
