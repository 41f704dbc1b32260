/*
 * Runtime client contract. It is initialized from an activity context and reports its availability
 * and whether indicate-at-runtime is on. It then offers async calls to indicate at runtime, show a
 * message, open clipboard AI and paste a schema.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.Contracts;

internal interface IRuntimeUIAutomationClientService
{
    bool IsInitialized { get; }

    bool IsAvailable { get; }

    bool IsIndicateAtRuntimeEnabled { get; }

    void Initialize(IActivityContextWrapper activityContext);
    
    /// <summary>
    /// The overloads take either a target with its runtime context, an app with its card display
    /// name, or a prebuilt request. The first two also carry the triggering exception.
    /// </summary>
    Task<AskAtRuntimeResponse> IndicateAtRuntimeAsync(IRuntimeContext runtimeContext, ITargetAnchorable target, Exception triggerEx, CancellationToken token);

    Task<AskAtRuntimeResponse> IndicateAtRuntimeAsync(ITargetApp targetApp, string appCardDisplayName, Exception triggerEx, CancellationToken token);

    Task<AskAtRuntimeResponse> IndicateAtRuntimeAsync(IndicateAtRuntimeRequest request, CancellationToken token);
    
    Task<ShowMessageResponse> ShowMessageAsync(ShowMessageRequest request, CancellationToken token);
    
    Task<OpenResponse> OpenClipboardAIAsync(OpenRequest request, CancellationToken token);
    
    Task<PasteClipboardAISchemaResponse> PasteAsync(PasteSchemaRequest request, CancellationToken token);
}
