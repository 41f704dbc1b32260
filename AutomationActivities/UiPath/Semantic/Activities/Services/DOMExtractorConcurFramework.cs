/*
 * Registers a framework that declares control extraction and a pattern key but performs no
 * extraction steps itself. Element updates finish at once, table extraction throws
 * InvalidOperationException, and field-state queries throw NotImplementedException.
 */
using UiPath.Semantic.Activities.Attributes;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services;

[FrameworkProperties(Features = DOMExtractorFrameworkFeatures.ExtractControls,
    PatternKey = ServerConfigurationPatternsKey.ConcurPatterns)]
internal class DOMExtractorConcurFramework : IDOMExtractorFramework, IDOMElementValidation
{
    public Task UpdateElementsAsync(DOMCache cache, DOMExtractorOptions options, CancellationToken token)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// The declared features do not include ExtractTables, so this call has no supported path.
    /// </summary>
    public Task ExtractTablesAsync(DOMCache cache, bool isSource, CancellationToken token)
    {
        throw new InvalidOperationException();
    }

    public Task<IEnumerable<FieldState>> GetFieldStateAsync(IEnumerable<IRawUiNodeElement> elements, CancellationToken cancellationToken)
    {
        throw new NotImplementedException();
    }
}
