/*
 * Copies a PointF's float coordinates unchanged into a serializable X, Y record.
 */
using System.Drawing;
using System.Text.Json.Serialization;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;

internal record PointDto(float X, float Y)
{
    public static PointDto FromPoint(PointF point) => new(point.X, point.Y);
}
