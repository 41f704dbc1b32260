using System;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    /// <summary>
    /// Lets the user indicate in the application of a card what to automate, and generates the
    /// card's activities from the prompt, with the inputs and outputs they are expected to have.
    /// </summary>
    internal interface IWingmanIndicate : IDisposable
    {
        Task Indicate(ITargetApp targetApp, string prompt, string[] expectedInputs, string[] expectedOutputs);
    }
}
