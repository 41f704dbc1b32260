/*
 * Lazy schema loading for extractors: GetSchemaAsync awaits the subclass's GetSchemaInternalAsync,
 * then runs the inherited PostProcessSchema on that result before returning it, so every derived
 * extractor shares the same final step.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Models.LoadLazySchemaRequests;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services
{
    internal abstract class BaseLazyExtractor<T> : BaseExtractor<T>, ILazyExtractor<T> where T : IExtractSchemaRequest
    {
        public async Task<Schema> GetSchemaAsync(LoadLazySchemaFromQueriesRequest request, CancellationToken token)
        {
            var schema = await GetSchemaInternalAsync(request, token);

            PostProcessSchema(schema);

            return schema;
        }

        /// <summary>
        /// Derived classes return the schema before post-processing; GetSchemaAsync applies
        /// PostProcessSchema after this completes.
        /// </summary>
        protected abstract Task<Schema> GetSchemaInternalAsync(LoadLazySchemaFromQueriesRequest request, CancellationToken token);
    }
}
