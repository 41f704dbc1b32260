/*
 * Public entry point for data extraction. It resolves the design-time extraction service once at
 * construction and passes every ExtractDataAsync call on to it with the same request, callback and
 * token, without adding handling of its own.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Client.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Client
{
    public sealed class UIAutomationClient : IUIAutomationClient
    {
        private readonly IDesignDataExtractionService _designDataExtractionService;

        public UIAutomationClient() 
            : this(ServiceResolver.Instance)
        { }

        /// <summary>
        /// The service is resolved from the given resolver; the public constructor and Create both
        /// use ServiceResolver.Instance.
        /// </summary>
        internal UIAutomationClient(IServiceResolver serviceResolver)
        {
            _designDataExtractionService = serviceResolver.Get<IDesignDataExtractionService>();
        }

        public static IUIAutomationClient Create()
        {
            return new UIAutomationClient();
        }

        public Task<IExtractDataResponse> ExtractDataAsync(IExtractDataRequest request, IProgressCallback callback, CancellationToken token)
        {
            return _designDataExtractionService.ExtractDataAsync(request, callback, token);
        }
    }
}
