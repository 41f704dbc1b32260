/*
 * Replaces two of the default anchor thresholds, setting a distance scale factor of 2 and an angle
 * deviation of 10, and shares them through one static Instance.
 */
using UiPath.Shared.Anchor2;

namespace UiPath.Semantic.Activities.Models
{
    internal class DomRelationThresholdProvider : DefaultThresholdProvider
    {
        public static readonly DomRelationThresholdProvider Instance = new DomRelationThresholdProvider();

        public override double DistanceMaxScaleFactor => 2;

        public override double AngleMaxDeviation => 10;
    }
}
