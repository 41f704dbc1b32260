using System.Drawing;

namespace UiPath.Shared.Anchor2.ElementMatches
{
    /// <summary>
    /// An element that a search step found for a target or an anchor.
    /// </summary>
    public class TargetElementMatch<TTarget, TSearchStep>
    {
        public TTarget Target { get; set; }

        public TSearchStep SearchStep { get; set; }

        public IElementMatch ElementMatch { get; set; }

        public Rectangle Region => ElementMatch?.Region ?? Rectangle.Empty;

        public double Score => ElementMatch?.Score ?? 0;
    }
}
