/*
 * Single input kinds: none, text or table.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum SingleInputType
{
	None,
	Text,
	Table
}
