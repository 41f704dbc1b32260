/*
 * Thirteen data source shapes numbered 0 to 12; None is the zero default.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum DataSourceType
{
    None,
    Schema,
    SchemaElements,
    DataRow,
    DataTable,
    JObject,
    Json,
    Text,
    Primitive,
    Object,
    Dictionary,
    DictionaryCollection,
    SchemaRepresentation
}
