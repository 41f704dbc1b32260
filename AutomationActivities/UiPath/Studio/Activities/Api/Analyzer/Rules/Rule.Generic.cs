using System;
using UiPath.Studio.Analyzer.Models;

namespace UiPath.Studio.Activities.Api.Analyzer.Rules;

/// <summary>
/// The rule object encapsulating the inspection of a <see cref="IInspectionObject" />and the inspection result.
/// </summary>
/// <typeparam name="T">Type of inspection method associated with current rule.</typeparam>
public sealed class Rule<T> : Rule
    where T : IInspectionObject
{
    /// <summary>
    /// Initializes a new instance of <see cref="Rule{T}" />.
    /// </summary>
    /// <param name="ruleName">Name of the rule.</param>
    /// <param name="ruleId">The unique identifier of the rule.</param>
    /// <param name="inspectionFunction">An inspection method.</param>
    public Rule(
        string ruleName,
        string ruleId,
        Func<T, Rule, InspectionResult> inspectionFunction)
        : base(ruleName, ruleId)
    {
        // This check runs after the base checks, so a null rule name or id is reported before a
        // null inspection function. The delegate is fixed here because Inspect has no setter.
        Inspect = inspectionFunction ?? throw new ArgumentNullException($"{nameof(inspectionFunction)}");
    }
    
    /// <summary>
    /// Gets the method used to inspect the workflow.
    /// </summary>
    public Func<T, Rule, InspectionResult> Inspect { get; }
}
