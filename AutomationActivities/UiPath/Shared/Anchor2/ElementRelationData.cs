using System;
using System.Drawing;

namespace UiPath.Shared.Anchor2
{
    /// <summary>
    /// How a target stands to an anchor: the side of the anchor it lies on, how their areas
    /// overlap, how far apart they are and at which angle the anchor is seen from the target.
    /// </summary>
    public class ElementRelationData
    {
        private ElementRelationData()
        {
        }

        /// <summary>The side of the anchor on which the target lies, judged over the smaller of the two.</summary>
        public RelationAlignmentType AlignmentType { get; private set; }

        /// <summary>
        /// As <see cref="AlignmentType"/>, judged over the anchor's own extent: the anchor must
        /// overlap the target's line or column by the threshold share of its own height or width.
        /// </summary>
        public RelationAlignmentType AnchorTargetAlignmentType { get; private set; }

        public RelationOverlapType OverlapType { get; private set; }

        /// <summary>Whether the two stand on one line.</summary>
        public bool HorizontallyAligned { get; private set; }

        /// <summary>
        /// The gap between the nearest edges (0 for touching or overlapping areas) when the size
        /// counts, else the distance between the centers.
        /// </summary>
        public double Distance { get; private set; }

        /// <summary>Degrees, counterclockwise from the right, from the target's center to the anchor's.</summary>
        public double Angle { get; private set; }

        public static ElementRelationData Create(IRelationOptions options, Rectangle target, Rectangle anchor)
        {
            var provider = options?.Provider ?? DefaultThresholdProvider.Instance;
            var factors = options?.Factors ?? PositionFactors.All;
            var edgeThreshold = options?.IsResponsiveEnabled == true ? provider.ResponsiveAlignmentThreshold : provider.AlignmentThreshold;

            var verticalOverlap = Math.Min(target.Bottom, anchor.Bottom) - Math.Max(target.Top, anchor.Top);
            var horizontalOverlap = Math.Min(target.Right, anchor.Right) - Math.Max(target.Left, anchor.Left);
            var overlapShare = provider.AlignmentOverlapThreshold;

            var onLine = verticalOverlap > 0 && verticalOverlap >= overlapShare * Math.Min(target.Height, anchor.Height);
            var inColumn = (horizontalOverlap > 0 && horizontalOverlap >= overlapShare * Math.Min(target.Width, anchor.Width))
                || (factors.HasFlag(PositionFactors.Alignment) && Math.Abs(target.Left - anchor.Left) <= edgeThreshold);
            var oneLineOfFields = factors.HasFlag(PositionFactors.Alignment)
                && Math.Abs(target.Top - anchor.Top) <= provider.RelationAlignmentVerticalOverlap
                && Math.Abs(target.Bottom - anchor.Bottom) <= provider.RelationAlignmentVerticalOverlap;

            var data = new ElementRelationData
            {
                OverlapType = GetOverlapType(target, anchor),
                HorizontallyAligned = onLine,
                Distance = GetDistance(target, anchor, factors.HasFlag(PositionFactors.Size)),
                Angle = GetAngle(target, anchor)
            };

            if (factors.HasFlag(PositionFactors.Location))
            {
                data.AlignmentType = GetAlignmentType(data.OverlapType, target, anchor, onLine, inColumn, oneLineOfFields);
                data.AnchorTargetAlignmentType = GetAlignmentType(data.OverlapType, target, anchor,
                    verticalOverlap > 0 && verticalOverlap >= overlapShare * anchor.Height,
                    horizontalOverlap > 0 && horizontalOverlap >= overlapShare * anchor.Width,
                    false);
            }

            return data;
        }

        private static RelationAlignmentType GetAlignmentType(RelationOverlapType overlap, Rectangle target, Rectangle anchor,
            bool onLine, bool inColumn, bool oneLineOfFields)
        {
            if (overlap != RelationOverlapType.None)
            {
                return overlap == RelationOverlapType.Includes ? RelationAlignmentType.Reverse : RelationAlignmentType.Undefined;
            }

            if (onLine)
            {
                if (oneLineOfFields)
                {
                    return RelationAlignmentType.Multiline;
                }

                return target.Left + target.Right < anchor.Left + anchor.Right ? RelationAlignmentType.Left : RelationAlignmentType.Right;
            }

            if (inColumn)
            {
                return target.Top + target.Bottom < anchor.Top + anchor.Bottom ? RelationAlignmentType.Top : RelationAlignmentType.Bottom;
            }

            return RelationAlignmentType.Undefined;
        }

        private static RelationOverlapType GetOverlapType(Rectangle target, Rectangle anchor)
        {
            if (!target.IntersectsWith(anchor))
            {
                return RelationOverlapType.None;
            }

            if (target.Contains(anchor))
            {
                return RelationOverlapType.Included;
            }

            return anchor.Contains(target) ? RelationOverlapType.Includes : RelationOverlapType.Intersects;
        }

        private static double GetDistance(Rectangle target, Rectangle anchor, bool bySize)
        {
            double dx, dy;
            if (bySize)
            {
                dx = Math.Max(0, Math.Max(anchor.Left - target.Right, target.Left - anchor.Right));
                dy = Math.Max(0, Math.Max(anchor.Top - target.Bottom, target.Top - anchor.Bottom));
            }
            else
            {
                dx = (anchor.Left + anchor.Right - target.Left - target.Right) / 2.0;
                dy = (anchor.Top + anchor.Bottom - target.Top - target.Bottom) / 2.0;
            }

            return Math.Sqrt(dx * dx + dy * dy);
        }

        private static double GetAngle(Rectangle target, Rectangle anchor)
        {
            var dx = (anchor.Left + anchor.Right - target.Left - target.Right) / 2.0;
            var dy = (target.Top + target.Bottom - anchor.Top - anchor.Bottom) / 2.0;
            var angle = Math.Atan2(dy, dx) * 180 / Math.PI;
            return angle < 0 ? angle + 360 : angle;
        }
    }
}
