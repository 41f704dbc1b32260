using UiPath.Shared.Recorder;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
	/// <summary>
	/// A match of a target shown on screen: how well it matched and at which search step.
	/// </summary>
	internal interface IMatchDescriptorElement : IDescriptorElement
	{
		double Score { get; }

		TargetSearchSteps Step { get; }
	}
}
