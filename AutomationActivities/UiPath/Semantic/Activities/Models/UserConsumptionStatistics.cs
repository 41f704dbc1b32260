/*
 * Consumption figures for a user: whether units remain, the user type, and usage against
 * allocation for trial and logged-in use.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models;

internal record UserConsumptionStatistics
{
    public bool HasUnitsLeft { get; init; }

    public UserType UserType { get; init; }

    public long TrialUsage { get; init; }

    public long TrialAllocation { get; init; }

    public long LoggedInUsage { get; init; }

    public long LoggedInAllocation { get; init; }
}
