/*
 * A settable delegate that takes a node and an attribute key and returns a value.
 */
using System;

namespace UiPath.UIAutomationNext.Contracts
{
	internal interface IDriverServiceCoreTesting
	{
		Func<IUiNodeX, UiNodeAttribute, object> GetAttributeValueFunc { get; set; }
	}
}
