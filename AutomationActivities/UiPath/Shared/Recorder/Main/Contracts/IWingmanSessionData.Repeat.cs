/*
 * Session data holding a prompt, an autopilot flag, the names of expected input and output
 * variables, and a list of generated steps.
 */
using System.Collections.Generic;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal interface IWingmanSessionData
    {
        bool IsAutopilotEnabled { get; set; }

        string Prompt { get; }

        IEnumerable<string> ExpectedInputVariables { get; set; }

        IEnumerable<string> ExpectedOutputVariables { get; set; }

        IList<WingmanStepData> GeneratedSteps { get; }
    }
}
