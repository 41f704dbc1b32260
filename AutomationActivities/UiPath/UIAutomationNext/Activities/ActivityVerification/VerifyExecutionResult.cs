/*
 * Verification outcome: success, failure, or failure with a retry.
 */
namespace UiPath.UIAutomationNext.Activities.ActivityVerification;

internal enum VerifyExecutionResult
{
    Success,
    Failed,
    FailedWithRetry
}
