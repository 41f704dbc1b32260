/*
 * Converts a schema matching execution status into an IndicateOperationStatusCode.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class SchemaMatchingExecutionStatusCodeExtensions
    {
        /// <summary>
        /// Failed becomes ExecutionFailed and any value not listed becomes Unexpected. The rest
        /// keep their name, including Busy, which ToPasteOperationStatusCode later maps to
        /// Unexpected.
        /// </summary>
        public static IndicateOperationStatusCode ToIndicateOperationStatusCode(this SchemaMatchingExecutionStatusCode statusCode) => statusCode switch
        {
            SchemaMatchingExecutionStatusCode.Success => IndicateOperationStatusCode.Success,
            SchemaMatchingExecutionStatusCode.Cancelled => IndicateOperationStatusCode.Cancelled,
            SchemaMatchingExecutionStatusCode.Failed => IndicateOperationStatusCode.ExecutionFailed,
            SchemaMatchingExecutionStatusCode.Unexpected => IndicateOperationStatusCode.Unexpected,
            SchemaMatchingExecutionStatusCode.Busy => IndicateOperationStatusCode.Busy,
            SchemaMatchingExecutionStatusCode.Exception => IndicateOperationStatusCode.Exception,
            _ => IndicateOperationStatusCode.Unexpected,
        };
    }
}
