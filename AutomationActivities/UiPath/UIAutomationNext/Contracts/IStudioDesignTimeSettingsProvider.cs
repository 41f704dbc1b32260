/*
 * Read-only flag from a design-time settings source, exposed as IsStudioX.
 */
namespace UiPath.UIAutomationNext.Contracts
{
	internal interface IStudioDesignTimeSettingsProvider
	{
		bool IsStudioX { get; }
	}
}
