/*
 * Horizontal span of one calendar screen, given as left and right x coordinates.
 */
namespace UiPath.Semantic.Activities.Calendar.Models;

internal class CWScreenXRange
{
    public int Left { get; init; }

    public int Right { get; init; }
}
