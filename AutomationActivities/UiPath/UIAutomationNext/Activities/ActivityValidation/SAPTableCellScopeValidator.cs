/*
 * Validates an SAP table-cell scope activity's column and row settings, reporting missing values
 * as errors and doubtful column names as warnings. Whether selector strings are checked at all is
 * decided once by ShouldValidateSelector from the activity's target, while selector syntax is
 * judged by the injected ISelectorService. The column check and the row check run one after the
 * other, and both can yield messages.
 */
using System.Collections.Generic;
using System.Activities;
using System.Linq;

using UiPath.Shared.Activities;

using UiPath.Core;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal class SAPTableCellScopeValidator : IActivityValidator
{
    /// <summary>
    /// Injected selector service, used only through IsSAPSelectorValid.
    /// </summary>
    private readonly ISelectorService _selectorService;

    public bool IsEnabled => true;

    public SAPTableCellScopeValidator(ISelectorService selectorService)
    {
        _selectorService = selectorService;
    }

    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        var tcs = (NSAPTableCellScope)activity;
        // Computed before any message is yielded, so the column and row checks both use the same
        // decision.
        var shouldValidateSelector = ShouldValidateSelector(tcs);

        if (tcs.ColumnName.IsEmptyString())
        {
            yield return ActivityValidationMessage.MissingRequiredFieldError(UiPath_UIAutomationNext.PropertyColumnName,
                nameof(NSAPTableCellScope.ColumnName));
        }
        else
        {
            var selector = tcs.ColumnName.GetInArgumentValue();

            // When ColumnNames is non-empty, a value outside the list is treated as a possible
            // selector. It warns when selector checking is on and the value is not a valid SAP
            // selector, and it always warns when checking is off. For example, with columns A and
            // B and checking off, a value of C warns. A null value is skipped.
            if (tcs.ColumnNames is { } columnNames && columnNames.Any())
            {
                if (selector != null && !columnNames.Contains(selector))
                {
                    if (shouldValidateSelector)
                    {
                        if (!IsSAPSelectorValid(selector))
                        {
                            yield return ActivityValidationMessage.Warning(
                                string.Format(
                                    UiPath_UIAutomationNext.ElementNotInListOrInvalidSelectorError,
                                    UiPath_UIAutomationNext.PropertyColumnName),
                                nameof(NSAPTableCellScope.ColumnName));
                        }
                    }
                    else
                    {
                        yield return ActivityValidationMessage.Warning(
                            string.Format(UiPath_UIAutomationNext.ColumnNameError,
                                UiPath_UIAutomationNext.PropertyColumnName),
                            nameof(NSAPTableCellScope.ColumnName));
                    }
                }
            }
            else if (shouldValidateSelector)
            {
                // With no known column list, the value is checked only as an SAP selector, and
                // only when selector checking is on.
                if (!IsSAPSelectorValid(selector))
                {
                    yield return ActivityValidationMessage.Warning(
                        string.Format(
                            UiPath_UIAutomationNext.SAPSelectorNotValidError,
                            UiPath_UIAutomationNext.PropertyColumnName),
                        nameof(NSAPTableCellScope.ColumnName));
                }
            }
        }

        if (tcs.RowType.IsEmpty())
        {
            yield return ActivityValidationMessage.MissingRequiredFieldError(UiPath_UIAutomationNext.PropertyRowType,
                nameof(NSAPTableCellScope.RowType));
        }
        else if (tcs.RowType.TryGetInArgumentValue<NSAPTableCellScopeRowType>(out var rowType))
        {
            // Only Selector and Index have cases, so other row types yield nothing.
            switch (rowType)
            {
                case NSAPTableCellScopeRowType.NSAPTableCellScope_Selector:
                    var selector = tcs.RowSelector.GetInArgumentValue();
                    // A row selector is required only when the target supplies no full selector of
                    // its own.
                    if (!HasTargetSelector(tcs) && tcs.RowSelector.IsEmptyString())
                    {
                        yield return ActivityValidationMessage.MissingRequiredFieldError(
                            UiPath_UIAutomationNext.PropertyRowSelector,
                            nameof(NSAPTableCellScope.RowSelector));
                    }

                    // When selector checking is off, any row selector setting is an error;
                    // otherwise a row selector that is present must be valid SAP syntax.
                    if (!shouldValidateSelector)
                    {
                        yield return ActivityValidationMessage.Error(
                            string.Format(UiPath_UIAutomationNext.RowSelectorNotSupportedError,
                                UiPath_UIAutomationNext.PropertyRowSelector),
                            nameof(NSAPTableCellScope.RowSelector));
                    }
                    else if (selector != null && !IsSAPSelectorValid(selector))
                    {
                        yield return ActivityValidationMessage.Error(
                            string.Format(
                                UiPath_UIAutomationNext.SAPSelectorNotValidError,
                                UiPath_UIAutomationNext.PropertyRowSelector),
                            nameof(NSAPTableCellScope.RowSelector));
                    }

                    break;
                case NSAPTableCellScopeRowType.NSAPTableCellScope_Index:
                    if (tcs.RowIndex.IsEmpty())
                    {
                        yield return ActivityValidationMessage.MissingRequiredFieldError(
                            UiPath_UIAutomationNext.PropertyRowIndex, nameof(NSAPTableCellScope.RowIndex));
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// True only when InUiElement is empty and Target has a non-empty full selector, so a set input
    /// element counts as having no target selector.
    /// </summary>
    private bool HasTargetSelector(NSAPTableCellScope activity)
    {
        if (!activity.InUiElement.IsEmpty())
            return false;

        return activity.Target is { } target && !target.FullSelectorArgument.IsEmpty();
    }

    /// <summary>
    /// Checking is on when there is no target selector, or when the target selector is itself valid
    /// SAP syntax. It is off only when InUiElement is empty and a target selector fails
    /// IsSAPSelectorValid.
    /// </summary>
    private bool ShouldValidateSelector(NSAPTableCellScope activity)
    {
        return !HasTargetSelector(activity) || IsTargetSAP(activity);
    }

    /// <summary>
    /// A null selector value, including the case of a null Target, counts as SAP.
    /// </summary>
    private bool IsTargetSAP(NSAPTableCellScope activity)
    {
        var selector = activity.Target?.FullSelectorArgument.GetInArgumentValue();
        return selector == null || IsSAPSelectorValid(selector);
    }

    private bool IsSAPSelectorValid(string selector)
    {
        return _selectorService.IsSAPSelectorValid(selector);
    }
}
