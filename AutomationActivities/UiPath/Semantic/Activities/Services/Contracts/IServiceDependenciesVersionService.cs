using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IServiceDependenciesVersionService
{
    /// <summary>
    /// The versions come back as a Task, and the token is passed to the fetch.
    /// </summary>
    Task<ServiceDependenciesVersion> GetAsync(CancellationToken token);
}
