/*
 * Image as base64 with its size and a scale factor defaulting to one.
 */
using System.Drawing;

namespace UiPath.Semantic.Activities.Models
{
    internal record ImageInfo
    {
        public string Base64 { get; init; }

        public double ScaleFactor { get; init; } = 1;

        public Size Size { get; init; }
    }
}
