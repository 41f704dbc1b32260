/*
 * Defers resolving the data-extraction service until GetDataExtraction is first called. The Lazy
 * wrapper then returns that same instance on every later call.
 */
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services;

internal class DOMDataExtractionProvider : IDOMDataExtractionProvider
{
    private readonly Lazy<IDataExtractionService> _dataExtractionService;

    public DOMDataExtractionProvider(IServiceResolver serviceResolver)
    {
        _dataExtractionService = new Lazy<IDataExtractionService> (serviceResolver.Get<IDataExtractionService>);
    }

    public IDataExtractionService GetDataExtraction()
    {
        return _dataExtractionService.Value;
    }
}
