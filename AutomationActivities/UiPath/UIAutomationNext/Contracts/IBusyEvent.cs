/*
 * Lets an implementer tell subscribers when its busy status changes.
 */
using System;

namespace UiPath.UIAutomationNext.Contracts
{
	internal interface IBusyEvent
	{
		event EventHandler<BusyStatusEventArgs> BusyStatusUpdated;
	}
}
