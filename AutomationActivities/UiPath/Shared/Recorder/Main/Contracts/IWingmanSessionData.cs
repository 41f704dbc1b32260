/*
 * Contract for session data: an autopilot flag, a prompt, the names of expected input and output
 * variables, and a list of generated steps.
 */
namespace UiPath.Shared.Recorder.Main.Contracts
{
	using System.Collections.Generic;

	internal interface IWingmanSessionData
	{
		bool IsAutopilotEnabled { get; set; }

		string Prompt { get; set; }

		IEnumerable<string> ExpectedInputVariables { get; set; }

		IEnumerable<string> ExpectedOutputVariables { get; set; }

		IList<WingmanStepData> GeneratedSteps { get; }
	}
}
