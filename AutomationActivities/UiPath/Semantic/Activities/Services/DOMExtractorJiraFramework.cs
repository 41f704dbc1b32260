/*
 * Registers Jira under its server pattern key while enabling no extraction features. Element
 * updates and table extraction therefore throw InvalidOperationException if they are ever reached,
 * and field-state queries throw NotSupportedException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Attributes;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services;

[FrameworkProperties(
    Features = DOMExtractorFrameworkFeatures.None,
    PatternKey = ServerConfigurationPatternsKey.JiraPatterns)]

 partial class DOMExtractorJiraFramework : IDOMExtractorFramework, IDOMElementValidation
{
    public Task UpdateElementsAsync(DOMCache cache, DOMExtractorOptions options, CancellationToken token)
    {
        // Jira disables all extraction features, this method should never be called =>
        throw new InvalidOperationException(); 
    }

    public Task ExtractTablesAsync(DOMCache cache, bool isSource, CancellationToken token)
    {
        // Jira disables all extraction features, this method should never be called =>
        throw new InvalidOperationException();
    }

    /// <summary>
    /// Field state is not supported for Jira, so this call always throws.
    /// </summary>
    public Task<IEnumerable<FieldState>> GetFieldStateAsync(IEnumerable<IRawUiNodeElement> elements, CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }
}
