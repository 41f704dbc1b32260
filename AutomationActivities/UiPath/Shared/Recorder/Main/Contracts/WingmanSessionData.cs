/*
 * Plain implementation of the session data contract.
 */
namespace UiPath.Shared.Recorder.Main.Contracts
{
    using System.Collections.Generic;

    internal class WingmanSessionData : IWingmanSessionData
    {
        public bool IsAutopilotEnabled { get; set; }

        public string Prompt { get; set; }

        public IEnumerable<string> ExpectedInputVariables { get; set; }

        public IEnumerable<string> ExpectedOutputVariables { get; set; }

        /// <summary>
        /// Created once and never replaced, so it is never null and steps are appended to this same
        /// list.
        /// </summary>
        public IList<WingmanStepData> GeneratedSteps { get; } = new List<WingmanStepData>();
    }
}
