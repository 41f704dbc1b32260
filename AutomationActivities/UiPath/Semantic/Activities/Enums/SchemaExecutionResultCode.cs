/*
 * Schema execution results: success, or a browser navigation schema mismatch.
 */
namespace UiPath.Semantic.Activities.Enums
{
    internal enum SchemaExecutionResultCode
    {
        Success,
        BrowserNavigationSchemaMismatch
    }
}
