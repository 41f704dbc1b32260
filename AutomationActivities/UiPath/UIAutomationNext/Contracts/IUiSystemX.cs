/*
 * Disposable; starts an application from a request and returns a node.
 */
using System;

namespace UiPath.UIAutomationNext.Contracts
{
	internal interface IUiSystemX : IDisposable
	{
		IUiNodeX StartInteractiveApplication(IStartApplicationRequest request);
	}
}
