/*
 * Converts between IPointData and PointOffset, whose X and Y may be left unset, and maps the
 * position value in each direction.
 */
namespace UiPath.Shared.Recorder.Main.Contracts
{
	using UiPath.Shared.Activities;
	using UiPath.UIAutomationNext;
	using UiPath.UIAutomationNext.Enums;
	using UiPath.UIAutomationNext.Extensions;

	internal static class IPointDataExtension
	{
		internal static PointOffset ToPointOffset(this IPointData pointData)
		{
			if (pointData is null)
				return null;

			var pointOffset = new PointOffset { Position = pointData.Position.ToNPosition() };

			// A zero coordinate leaves the offset's X unset, so a zero offset and an absent offset
			// come out the same.
			if (pointData.X != 0)
				pointOffset.X = pointData.X;

			if (pointData.Y != 0)
				pointOffset.Y = pointData.Y;

			return pointOffset;
		}

		internal static IPointData ToPointData(this PointOffset pointOffset)
		{
			if (pointOffset is null)
				return null;

			var x = pointOffset.X;
			var y = pointOffset.Y;
			var xValue = x?.GetInArgumentValue();
			var yValue = y?.GetInArgumentValue();

			// Returns null when a coordinate is set but yields no value. For example, X holding 5
			// and Y unset gives X 5 and Y 0.
			var pointData = (x is null || xValue.HasValue) && (y is null || yValue.HasValue)
				? new PointData { Position = pointOffset.Position.ToPointAnchoring(), X = xValue ?? 0, Y = yValue ?? 0 }
				: null;

			return pointData;
		}
	}
}
