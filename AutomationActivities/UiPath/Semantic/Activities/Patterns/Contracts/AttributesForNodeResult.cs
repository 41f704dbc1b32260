/*
 * Pairs an attribute name with the value read for each node.
 */
using System.Collections.Generic;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Patterns.Contracts
{
	internal record AttributesForNodeResult(
		string Name,
        IReadOnlyDictionary<IUiNodeX, string> AttributeValues);
}
