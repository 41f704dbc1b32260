/*
 * One member, ExtractData, which is therefore also the zero default.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum ConfigDataType
{
    ExtractData
}
