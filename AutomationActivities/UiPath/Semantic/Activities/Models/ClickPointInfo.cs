/*
 * Holds two immutable integer arrow offsets, X and Y, set by initializer. As a record, two
 * instances with the same offsets compare equal.
 */
namespace UiPath.Semantic.Activities.Models
{
    internal record ClickPointInfo
    {
        public int ArrowOffsetX
        {
            get => this._arrowOffsetX;
            init => this._arrowOffsetX = value;
        }

        private readonly int _arrowOffsetX;

        public int ArrowOffsetY
        {
            get => this._arrowOffsetY;
            init => this._arrowOffsetY = value;
        }

        private readonly int _arrowOffsetY;
    }
}
