/*
 * Three collection roles numbered 0 to 2; Source is the default.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum DataCollectionType
{
    Source,
    Destination,
    SchemaMatching
}
