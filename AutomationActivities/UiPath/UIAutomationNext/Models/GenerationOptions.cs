namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// What an application card was generated from: the prompt, the page to open, and the inputs
    /// and outputs that the generated steps are expected to have.
    /// </summary>
    public class GenerationOptions
    {
        public string Prompt { get; set; }

        public string Url { get; set; }

        public string[] ExpectedInputs { get; set; }

        public string[] ExpectedOutputs { get; set; }
    }
}
