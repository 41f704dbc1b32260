using System.Drawing;

namespace UiPath.Shared.Anchor2.ElementMatches
{
    /// <summary>
    /// Where a search step found an element on screen, and how sure it is of it.
    /// </summary>
    public interface IElementMatch
    {
        Rectangle Region { get; }

        /// <summary>
        /// From 0 to 1.
        /// </summary>
        double Score { get; }

        /// <summary>
        /// Weighs the match against matches of other kinds for the same element.
        /// </summary>
        double Priority { get; }

        /// <summary>
        /// Moves the matched region by the offset, such as from a screenshot's corner to the screen.
        /// </summary>
        void Offset(Point offset);
    }
}
