using System;

namespace UiPath.UIAutomationNext.Contracts
{
	/// <summary>
	/// Reads the text of a resource embedded in the package: the file that the enum field's
	/// ResourcePath attribute names.
	/// </summary>
	internal interface IEmbeddedResourceService
	{
		string GetContent(Enum resource);
	}
}
