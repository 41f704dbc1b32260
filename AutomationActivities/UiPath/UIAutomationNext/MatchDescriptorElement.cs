/*
 * An immutable match result: a screen region, optionally with the score and search step that
 * produced it. The one-argument constructor leaves Score at 0 and Step at its default value.
 */
using System.Drawing;
using UiPath.Shared.Recorder;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext
{
    internal class MatchDescriptorElement : IMatchDescriptorElement
    {
        public MatchDescriptorElement(RectangleF region)
        {
            Region = region;
        }

        public MatchDescriptorElement(RectangleF region, double score, TargetSearchSteps step)
            : this(region)
        {
            Score = score;
            Step = step;
        }

        public RectangleF Region { get; }

        public double Score { get; }

        public TargetSearchSteps Step { get; }

        /// <summary>
        /// The test covers the whole rectangle: toCheck must lie fully inside Region, with shared
        /// edges counting as inside.
        /// </summary>
        public bool Contains(RectangleF toCheck)
        {
            return Region.Contains(toCheck);
        }
    }
}
