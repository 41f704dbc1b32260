/*
 * Status of a schema matching run. Success is zero, and the other six name the remaining outcomes.
 */
namespace UiPath.Semantic.Activities.Enums
{
    internal enum SchemaMatchingExecutionStatusCode
    {
        Success,
        Cancelled,
        Failed,
        Unexpected,
        Exception,
        Busy,
        UserConsumptionLimitExceeded
    }
}
