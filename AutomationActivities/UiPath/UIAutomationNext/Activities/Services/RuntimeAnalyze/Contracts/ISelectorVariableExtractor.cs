using System.Collections.Generic;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;

internal interface ISelectorVariableExtractor
{
    /// <summary>
    /// Extracts the variables in the fuzzy selector matches.
    /// Can shift the matched area to refine the matches from that selector.
    /// </summary>
    /// <param name="targetAnchorable">Target.</param>
    IReadOnlyDictionary<string, string> ExtractVariables(IArgumentTarget targetAnchorable);

}
