/*
 * Wraps document text in lazy GPT schemas, and later fills them in by posting the text with a list
 * of queries to the "processGPT" endpoint. GetSchema and the data-based GetSchemaInternalAsync
 * only store text; the query-based overload reads that text back through GetCacheKey. It then
 * looks in a shared response cache keyed by text plus ordered queries and sends a request only on
 * a miss. The returned key/value pairs become one schema element per query on a clone of the lazy
 * schema.
 */
namespace UiPath.Semantic.Activities.Services;

using LoadLazySchemaRequests = UiPath.Semantic.Activities.Models.LoadLazySchemaRequests;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Enums;
using Exceptions;
using Extensions;
using Contracts;
using Models;
using UIAutomationNext.Models;
using UIAutomationNext.Extensions;
using Newtonsoft.Json;

/// <summary>
/// Represents the service for GPT queries
/// </summary>
internal class GPTService
	: BaseLazyExtractor<GPTExtractSchemaRequest>, IGPTService
{
	private readonly IHttpClient _httpClient;
	private readonly IIndicatedDataService _indicatedDataService;

	/// <summary>
	/// Shared across calls, keyed by document text and query list, and created with capacity 10.
	/// </summary>
	private readonly ConcurrentQueueCache<CacheKey, GPTResponse[]>
		_cache = new ConcurrentQueueCache<CacheKey, GPTResponse[]>(10);

	private readonly string _engine;

	public GPTService(
		IConfigService configService,
		IIndicatedDataService indicatedDataService,
		IHttpClientFactory clientFactory)
	{
		_indicatedDataService = indicatedDataService;
		_httpClient = clientFactory.Get(HttpClientOptions.Semantic);

		// An empty or whitespace engine setting falls back to the hard-coded engine below.
		_engine = configService.Get().Settings.UniversalEngine;
		if (string.IsNullOrWhiteSpace(_engine))
		{
			// Fallback if config is not present
			_engine = "text-davinci-002";
		}

	}

	/// <summary>
	/// Creates a lazy GPT schema for the given text.
	/// </summary>
	/// <param name="text">Text to call GPT with.</param>
	/// <returns>The lazy <see cref="Schema" /> holding the given text.</returns>
	public Schema GetSchema(string text)
	{
		// The same string fills both constructor arguments of DocumentText.
		return GetSchema(new DocumentText(text, text));
	}

	/// <summary>
	/// Reads the text of the indicated data and creates a lazy GPT schema for it.
	/// </summary>
	/// <param name="request">A <see cref="GPTExtractSchemaRequest"/> containing necessary details.</param>
	/// <returns>The lazy <see cref="Schema" /> holding the indicated text.</returns>
	protected override async Task<Schema> GetSchemaInternalAsync(
		GPTExtractSchemaRequest request,
		CancellationToken token)
	{
		var text = await _indicatedDataService.GetTextAsync(request.Data, true, token);

		// Null text or whitespace-only text is rejected here, so later steps always have a
		// document to query.
		if (string.IsNullOrWhiteSpace(text?.Text))
		{
			throw new MissingTextException();
		}

		return GetSchema(text);
	}
	
	protected override async Task<Schema> GetSchemaInternalAsync(LoadLazySchemaRequests.LoadLazySchemaFromQueriesRequest request, CancellationToken token)
	{
		// Null queries are rejected before the cache key is built or a request is sent.
		if (request.Queries.Any(d => d == null))
		{
			throw new ArgumentException("Unexpected null destination");
		}

		var key = GetCacheKey(request.LazySchema, request.Queries);

		// On a hit the HTTP call is skipped and the cached pairs are reused.
		if (!_cache.TryGetValue(key, out var gptResponse))
		{
			var gptRequest = GetHttpRequest(key);
			var responseToken = await _httpClient.SendAsync(gptRequest, token);

			responseToken.EnsureSuccessServiceResponse(DetectionType.GPT);
			var content = await responseToken.Content.ReadAsStringAsync();
			gptResponse = JsonConvert.DeserializeObject<GPTResponse[]>(content);
			if (gptResponse == null)
			{
				// A null body yields a null schema and is not cached, so the next call retries the
				// request.
				return null;
			}

			_cache.TryAdd(key, gptResponse);
		}
		
		var result = new List<SchemaElement>();
		foreach (var field in request.Queries)
		{
			// Queries match response keys exactly; when several keys are equal the first wins, and
			// a missing key gives a null value.
			var kvp = gptResponse.FirstOrDefault(a => a.Key == field);
			result.Add(SchemaElement.KeyValue(field, kvp?.Value));
		}

		// Elements keep the order of the queries, not of the response.
		return request.LazySchema.Clone(result, null, null);
	}

	private static Schema GetSchema(DocumentText text)
	{
		var schema = new Schema(DetectionType.GPT)
		{
			IsLazy = true,
			DetectionData = new GPTDetectionData
			{
				Document = text
			},
			JsonData = new { Document = text },
		};

		return schema;
	}
	
	private static CacheKey GetCacheKey(Schema source, string[] queries)
	{
		var document = (source.DetectionData as GPTDetectionData)?.Document;
		// Formatted text is preferred; plain text is used only when it is null.
		var schemaText = document?.TextWithFormatting ?? document?.Text;

		if (schemaText == null)
		{
			throw new InvalidOperationException(UIAutomationNext.Properties.UiPath_UIAutomationNext.NothingFoundToCopy);
		}

		return new CacheKey(schemaText, queries);
	}
	
	private HttpRequestMessage GetHttpRequest(CacheKey key)
	{
		// The body carries the engine, the document text and the queries, the same values that
		// form the cache key.
		var body = new { Engine = _engine, key.Text, key.Queries }.ToJson(Formatting.None, false, true);
		var gptRequest = HttpRequest.CreatePostJson(body, "processGPT");
		// The token count is estimated as a quarter of the body length, for example 400 characters
		// give 100.
		gptRequest.Headers.AddTokens(body.Length / 4);
		return gptRequest;
	}

	internal class GPTResponse
	{
		public string Key { get; set; }

		public string Value { get; set; }
		
		public override string ToString()
		{
			return $"Key={Key}, Value={Value}";
		}
	}
	
	/// <summary>
	/// Two keys are equal only when the text matches and the queries match in the same order, so
	/// ["a","b"] and ["b","a"] are cached separately.
	/// </summary>
	private class CacheKey : IEquatable<CacheKey>
	{
		private readonly int _hashCode;

		public CacheKey(string text, string[] queries)
		{
			// Null inputs become empty values, so hashing and equality never see null.
			Text = text ?? string.Empty;
			Queries = queries ?? Array.Empty<string>();
			_hashCode = Text.GetHashCode() * 397 ^ Queries.GetStringArrayHashCode();
		}

		public string Text { get; }

		public string[] Queries { get; }

		public bool Equals(CacheKey other)
		{
			return other != null
			       && Text == other.Text
			       && Queries.SequenceEqual(other.Queries);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as CacheKey);
		}

		public override int GetHashCode()
		{
			return _hashCode;
		}
	}
}
