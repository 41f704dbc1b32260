using System.Collections.Generic;
using System.Linq;

namespace UiPath.Shared.Anchor2
{
    /// <summary>
    /// A layout found by the relation search: one region of the target and one region per anchor,
    /// in the order of the container's anchors, with how closely their relations follow the
    /// recorded ones.
    /// </summary>
    public class Anchor2Match
    {
        public Anchor2Match(Area target, IList<Area> anchors, double relationScore)
        {
            Target = target;
            Anchors = anchors;
            RelationScore = relationScore;
        }

        public Area Target { get; }

        public IList<Area> Anchors { get; }

        /// <summary>The mean likeness, from 0 to 1, of the anchors' relations to the recorded ones.</summary>
        public double RelationScore { get; }

        /// <summary>The sum of the anchors' content scores.</summary>
        public double ContentTotalScore => Anchors.Sum(a => a.ContentScore);
    }
}
