using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Resolves the configuration of the indicated application: the application of a page is its
/// registrable domain. The configuration holds no per-application sections, so every application
/// gets the current configuration.
/// </summary>
internal class ApplicationConfigProvider : IApplicationConfigProvider
{
    private readonly IDomainParserService _domainParserService;
    private readonly IConfigService _configService;

    public ApplicationConfigProvider(IDomainParserService domainParserService, IConfigService configService)
    {
        _domainParserService = domainParserService;
        _configService = configService;
    }

    public Task<Config> GetConfiguration(IndicateElementData requestIndicateData)
    {
        var application = string.IsNullOrWhiteSpace(requestIndicateData?.Url)
            ? requestIndicateData?.Application
            : _domainParserService.GetRegistrableDomainOrLocalFile(requestIndicateData.Url);

        return GetConfiguration(application);
    }

    public Task<Config> GetConfiguration(string application) => Task.FromResult(_configService.Get());
}
