using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface ISemanticRuntimeService
{
    Task<ISemanticCache> GetSemanticCacheAsync(IUiNodeX nodeX, CancellationToken token);
    Task<ISemanticCache> GetSemanticCacheAsync(IUiNodeX nodeX, SemanticCacheOptions options, CancellationToken token);
    /// <summary>
    /// Unlike the cache lookups, search takes a TimeoutToken, not a CancellationToken. The offset
    /// and text matching strategy are passed on every call.
    /// </summary>
    Task<ISearchResponse> SearchAsync( ISemanticCache cache, ITarget target, Point offset, TextMatchingStrategy textMatchingStrategy, TimeoutToken token);
}
