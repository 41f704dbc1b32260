/*
 * Converts point data into zoom-scaled integer coordinates plus its anchoring position as text,
 * and falls back to a centred origin when no data is given.
 */
using System.Text.Json.Serialization;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;

internal readonly record struct PointDataDto(int X, int Y, string Position)
{
    public static readonly PointDataDto Empty = new(X: 0, Y: 0, Position: PointAnchoring.Center.ToString());
    
    public static PointDataDto From(IPointData? pointData, double appZoomFactor)
    {
        return pointData is not null
            ? new PointDataDto(
                X: (int)(pointData.X * appZoomFactor),
                Y: (int)(pointData.Y * appZoomFactor),
                Position: pointData.Position.ToString())
            : Empty;
    }
}
