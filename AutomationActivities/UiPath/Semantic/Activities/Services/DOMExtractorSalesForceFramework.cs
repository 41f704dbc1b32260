/*
 * Describes the Salesforce page framework to the DOM extractor. It declares no extra features and
 * uses the Salesforce server pattern key. Element updates complete at once without changes. Table
 * extraction and field state queries throw, so callers must not route those operations to it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Attributes;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// The attribute links the class to its pattern key and to the None feature set.
/// </summary>
[FrameworkProperties(Features = DOMExtractorFrameworkFeatures.None, PatternKey = ServerConfigurationPatternsKey.SalesForcePatterns)]
internal class DOMExtractorSalesForceFramework : IDOMExtractorFramework, IDOMElementValidation
{
    /// <summary>
    /// A completed task, so element updates leave the cache as it is.
    /// </summary>
    public Task UpdateElementsAsync(DOMCache cache, DOMExtractorOptions options, CancellationToken token) => Task.CompletedTask;

    /// <summary>
    /// Throws synchronously when called, not through a faulted task.
    /// </summary>
    public Task ExtractTablesAsync(DOMCache cache, bool isSource, CancellationToken token) => throw new InvalidOperationException();

    /// <summary>
    /// Field state extraction always throws for this framework.
    /// </summary>
    public Task<IEnumerable<FieldState>> GetFieldStateAsync(IEnumerable<IRawUiNodeElement> elements, CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }
}
