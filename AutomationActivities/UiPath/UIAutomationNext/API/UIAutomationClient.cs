using System.Threading;
using System.Threading.Tasks;

using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.API
{
    /// <summary>
    /// Plain stand-in for the client of the indicate-at-runtime helper program. That program and a
    /// transport to it are not part of this project, so this client keeps its configuration and
    /// answers nothing: every request gets a null response, which the callers take as no answer
    /// from the user.
    /// </summary>
    internal sealed class UIAutomationClient : IUIAutomationClient
    {
        internal UIAClientConfig Config { get; private set; }

        internal IReplyServer ReplyServer { get; private set; }

        public void Initialize(UIAClientConfig config, IReplyServer replyServer)
        {
            Config = config;
            ReplyServer = replyServer;
        }

        public Task<AskAtRuntimeResponse> AskAtRuntimeAsync(AskAtRuntimeRequest request, CancellationToken token = default) =>
            Task.FromResult<AskAtRuntimeResponse>(null);

        public Task<ShowMessageResponse> ShowMessageAsync(ShowMessageRequest request, CancellationToken token = default) =>
            Task.FromResult<ShowMessageResponse>(null);

        public Task<SelectionResponse> StartSelectionAsync(SelectionRequest request, CancellationToken token = default) =>
            Task.FromResult<SelectionResponse>(null);

        public Task<FindBySelectorResponse> FindBySelectorAsync(FindBySelectorRequest request, CancellationToken token = default) =>
            Task.FromResult<FindBySelectorResponse>(null);

        public Task<BringIntoViewResponse> BringIntoViewAsync(BringIntoViewRequest request, CancellationToken token = default) =>
            Task.FromResult<BringIntoViewResponse>(null);

        public Task<ExtractDataResponse> StartExtractDataWizard(ExtractDataRequest request, CancellationToken token = default) =>
            Task.FromResult<ExtractDataResponse>(null);
    }
}
