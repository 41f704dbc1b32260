
/*
 * Holds the outcome of an indicate step as one of four shared instances, each pairing a selection
 * result with an object-repository-reuse flag; the private constructor limits callers to these
 * instances.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Models;

internal record IndicateResult
{
    public static IndicateResult None { get; } = new(IndicateSelectionResult.None, isObjRepoReused: false);

    public static IndicateResult Canceled { get; } = new(IndicateSelectionResult.Cancel, isObjRepoReused: false);

    public static IndicateResult Confirmed { get; } = new(IndicateSelectionResult.Confirm, isObjRepoReused: false);

    public static IndicateResult ObjectRepoReused { get; } = new(IndicateSelectionResult.Confirm, isObjRepoReused: true);

    private readonly IndicateSelectionResult _selectionResult;
    private readonly bool _isObjRepoReused;

    private IndicateResult(IndicateSelectionResult selectionResult, bool isObjRepoReused = false)
    {
        _selectionResult = selectionResult;
        _isObjRepoReused = isObjRepoReused;
    }

    public IndicateSelectionResult SelectionResult => _selectionResult;

    public bool IsObjectRepositoryReused => _isObjRepoReused;


    /// <summary>
    /// Only a true value yields ObjectRepoReused; false and null both give Confirmed, so a missing
    /// status counts as confirmed without reuse.
    /// </summary>
    public static IndicateResult FromObjectRepoReusedStatus(bool? reused)
        => reused is true ? ObjectRepoReused : Confirmed;
}
