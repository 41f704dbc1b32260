using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Contracts;

internal interface IServerConfigurationService
{
    void Initialize(bool isIntegrated);
    Task<string> GetPatternsAsync(ServerConfigurationPatternsKey key, CancellationToken token);
    Task<T> GetAsync<T>(ServerConfigurationKey key, CancellationToken token) where T : class, new();
}
