/*
 * Converts a SegmentF into a record of its start and end points, each copied through
 * PointDto.FromPoint without any scaling.
 */
using System.Text.Json.Serialization;
using UiPath.Shared.Recorder.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;

internal record SegmentDto(PointDto From, PointDto To)
{
    public static SegmentDto FromSegment(SegmentF segment)
    {
        return new SegmentDto(
            From: PointDto.FromPoint(segment.From),
            To: PointDto.FromPoint(segment.To)
        );
    }
}
