/*
 * Plan, message and unlimited flag shown to the user about consumption.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models;

internal record UserConsumptionDisplayStatistics
{
    public UserType Plan { get; init; }

    public string Message { get; init; }

    public bool IsUnlimited { get; init; }
}
