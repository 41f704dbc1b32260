/*
 * Describes an inferred target by an optional rectangle and image string.
 */
using System.Drawing;
using UiPath.UIAutomationNext.API.Models;

namespace UiPath.UIAutomationNext.Activities.Services.Contracts;

internal class InferredTarget
{
    public RectangleDto? Rectangle { get; init; }

    public string? Image { get; init; }
}
