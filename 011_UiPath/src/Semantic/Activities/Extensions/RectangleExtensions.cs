using UiPath.Shared.Anchor2;
using System.Drawing;

namespace UiPath.Semantic.Activities.Extensions;

internal static class RectangleExtensions
{
    /// <summary>
    /// Shared defaults for every call without explicit options: all position factors, responsive
    /// mode off.
    /// </summary>
    private static readonly IRelationOptions s_relationOptions = new RelationOptions
    {
        Factors = PositionFactors.All,
        IsResponsiveEnabled = false,
        Provider = DefaultThresholdProvider.Instance,
    };
    public static ElementRelationData GetElementRelationData(this Rectangle target, Rectangle anchor)
    {
        return ElementRelationData.Create(s_relationOptions, target, anchor);
    }

    /// <summary>
    /// Pass options to override the shared defaults for a single measurement.
    /// </summary>
    public static ElementRelationData GetElementRelationData(this Rectangle target, Rectangle anchor, IRelationOptions options)
    {
        return ElementRelationData.Create(options, target, anchor);
    }
}
