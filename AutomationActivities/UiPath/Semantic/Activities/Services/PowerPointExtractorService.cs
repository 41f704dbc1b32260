/*
 * Supplies the PowerPoint variant of the schema extractor by implementing the schema step of
 * BaseExtractor for PowerPointExtractSchemaRequest. It asks the injected IPowerPointService for
 * the schema of the request's selected node.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services
{
    internal class PowerPointExtractorService : BaseExtractor<PowerPointExtractSchemaRequest>, IPowerPointExtractorService
    {
        private readonly IPowerPointService _powerPointService;
        
        public PowerPointExtractorService(IPowerPointService wordService)
        {
            _powerPointService = wordService;
        }

        protected override async Task<Schema> GetSchemaInternalAsync(PowerPointExtractSchemaRequest request, CancellationToken token)
        {
            // The caller's token is passed on, so cancelling the extraction reaches the PowerPoint
            // service call.
            return await _powerPointService.GetSchemaBySelectionAsync(request.Node, token);
        }
    }
}
