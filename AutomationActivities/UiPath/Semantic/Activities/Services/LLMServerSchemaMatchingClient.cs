/*
 * Schema-matching client that marks requests with matching version "v2" and sends a compact JSON
 * payload without type information: each source column with a sample value, the destination column
 * keys, and the mappings from GetUserMappings. Sample values come from GetElementValues, which
 * scans the source rows for the first non-empty value of each element key.
 */
using System;
using Newtonsoft.Json;
using System.Linq;
using System.Collections.Generic;
using System.Net.Http;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services
{
    internal class LLMServerSchemaMatchingClient : DefaultServerSchemaMatchingClient
    {
        public LLMServerSchemaMatchingClient(IHttpClientFactory clientFactory, IPersistenceService persistenceService) : base(clientFactory, persistenceService)
        {
            // empty
        }

        protected override void AddHttpRequestVersion(HttpRequestMessage httpRequest)
        {
            httpRequest.Headers.AddMatchingVersion("v2");
        }

        protected override string ToPayload(ServerSchemaMatchingRequest request)
        {
            // Both key maps feed GetUserMappings; only the destination keys are also sent
            // directly.
            var sourceColumns = request.Source.GetElements().GetUniqueKeys();
            var destinationColumns = request.Target.GetElements().GetUniqueKeys();
            var mappings = GetUserMappings(request, sourceColumns, destinationColumns);

            // Columns are built from the element keys in GetElementValues, not from the unique
            // keys computed above.
            return new
            {
                Columns = GetElementValues(request.Source).Select(kv => new { Column = kv.Key, Value = kv.Value }).ToArray(),
                DestinationColumns = destinationColumns.Keys.ToArray(),
                SchemaMatches = mappings
            }.ToJson(Formatting.None, canAddType: false);
        }

        /// <summary>
        /// Walks rows in order and stops early once every key has a value; keys never filled get an
        /// empty string. Example: keys A and B, row 1 has A="" and B="x", row 2 has A="y": the
        /// result is A="y", B="x".
        /// </summary>
        private static Dictionary<string, string> GetElementValues(Schema schema)
        {
            var values = new Dictionary<string, string>();

            var keys = schema.GetElements().Select(e => e.Key).ToSet();

            foreach (var row in schema.GetRows())
            {
                foreach (var element in row.Where(e => keys.Contains(e.Key) && !e.Value.IsNullOrEmpty()))
                {
                    values[element.Key] = element.Value;
                    // Removing the key makes later rows skip it, so the first non-empty value
                    // wins.
                    keys.Remove(element.Key);
                }

                if (!keys.Any())
                {
                    return values;
                }
            }

            keys.ForEach(k => values[k] = string.Empty);
            return values;
        }
    }
}
