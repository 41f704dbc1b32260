using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IServerConfigurationService
{
    void Initialize(bool isIntegrated);
    Task<string> GetPatternsAsync(ServerConfigurationPatternsKey key, CancellationToken token);
    /// <summary>
    /// The constraint requires T to be a class with a public parameterless constructor.
    /// </summary>
    Task<T> GetAsync<T>(ServerConfigurationKey key, CancellationToken token) where T : class, new();
}
