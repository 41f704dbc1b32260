/*
 * Holds attribute value arrays keyed by a string id.
 */
using System.Collections.Generic;

namespace UiPath.Semantic.Activities.Patterns.Contracts
{
	internal record AttributesResult(
		IDictionary<string, string[]> AttributesForId);
}
