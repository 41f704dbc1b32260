/*
 * Defines counter inspectors. The non-generic base checks and assigns Id and Name. The sealed
 * generic form adds a required function that takes the inspected objects and the counter itself
 * and returns an InspectionResult.
 */
using System;
using System.Collections.Generic;
using UiPath.Api.Attributes;
using UiPath.Studio.Analyzer.Models;

namespace UiPath.Studio.Activities.Api.Analyzer.Rules;

public abstract class Counter : AnalyzerInspector
{
    public Counter(string counterName, string counterId)
    {
        // A null id or name throws ArgumentNullException. The id is checked first, so when both
        // are null the error names counterId.
        Id = counterId ?? throw new ArgumentNullException(nameof(counterId));
        Name = counterName ?? throw new ArgumentNullException(nameof(counterName));
    }
}

public sealed class Counter<T> : Counter
    where T : IInspectionObject
{
    public Counter(string counterName, string counterId, Func<IReadOnlyCollection<T>, Counter, InspectionResult> inspectionFunction) : base(counterName, counterId)
    {
        Inspect = inspectionFunction ?? throw new ArgumentNullException(nameof(inspectionFunction));
    }
    public Func<IReadOnlyCollection<T>, Counter, InspectionResult> Inspect { get; }
}
