/*
 * Classifies the first screenshot of an indicated element, so later steps know whether to use the
 * universal extractor (for a document or a screen) or computer vision detection.
 * GetCvBasedSourceTypeAsync first checks a small cache keyed by the image's base64 text. On a miss
 * it asks the computer vision service for a document-type analysis and maps the returned content
 * type string to a ClassifierSourceType. The result is written onto the IndicateElementData and
 * cached, and the content type and elapsed time are persisted. Null is returned when no image
 * exists or when cancellation is seen after the analysis.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using JetBrains.Annotations;

namespace UiPath.Semantic.Activities.Services;

[UsedImplicitly]
internal class ClassifierService : IClassifierService
{
    private readonly IHttpClient _httpClient;
    private readonly IComputerVisionService _computerVisionService;
    private readonly IIndicatedDataService _indicatedDataService;
    private readonly IPersistenceService _persistenceService;
    private readonly IPerformanceLogger _performanceLogger;

    /// <summary>
    /// Keyed by the full base64 text of the first image, so an identical screenshot reuses the
    /// earlier classification without another analysis call; built with a size argument of 10.
    /// </summary>
    private readonly ConcurrentQueueCache<string, ClassifierSourceType> _cache =
        new ConcurrentQueueCache<string, ClassifierSourceType>(10);

    public ClassifierService(
        IHttpClientFactory clientFactory,
        IComputerVisionService computerVisionService,
        IIndicatedDataService indicatedDataService,
        IPersistenceService persistenceService,
        ITaggedLoggerFactory factory)
    {
        _httpClient = clientFactory.Get(HttpClientOptions.Semantic);
        _computerVisionService = computerVisionService;
        _indicatedDataService = indicatedDataService;
        _persistenceService = persistenceService;
        // One logger instance serves every call; Start at the beginning of each call resets the
        // timing that ElapsedMilliseconds later reports.
        _performanceLogger = factory.Create<ClassifierService>().GetPerformanceLogger("GetCvBasedSourceTypeAsync");
    }

    public async Task<ClassifierSourceType> GetCvBasedSourceTypeAsync(IndicateElementData data, CancellationToken token)
    {
        var images = await _indicatedDataService.GetFirstImageAsync(data, false, token);
        if (images.IsNullOrEmpty())
        {
            // No image means no classification, and data.ClassifierSourceType is left unchanged.
            return null;
        }

        var firstImageInfo = images.First();

        // Timing begins before the cache lookup, so the value persisted later covers the analysis
        // request and the mapping.
        _performanceLogger.Start();
        _performanceLogger.Debug?.Write($"START GetCvBasedSourceTypeAsync on {firstImageInfo.Size.GetMegapixelsAsDouble()}mp");

        var base64 = firstImageInfo.Base64;
        // A cache hit updates the data and returns early, without an END log line or a persisted
        // record.
        if (_cache.TryGetValue(base64, out var cached))
        {
            SetIndicateDataClassifierSourceType(data, cached);
            return cached;
        }

        var cvAnalysisResult = await _computerVisionService.GetAnalysisAsync(
            new SemaCvAnalysisRequest
            {
                AnalysisType = UIAutomationNext.Models.CV.CvAnalysisType.Document,
                DebuggerScope = NoOpBrowserDebuggerScope.Instance, // don't debug
                IndicateElementData = data,
            },
            token);
        // Cancellation is only checked after the analysis returns; the null result is neither
        // cached nor stored on the data, so the next call with the same image runs the analysis
        // again.
        if (token.IsCancellationRequested)
        {
            return null;
        }

        // A null analysis result gives a null content type, which falls to the default arm as
        // DetectionType.None; that None result is still persisted and cached.
        var contentType = cvAnalysisResult?.ContentType;
        var classifierSourceType = GetCvBasedClassifierSourceType(contentType);
        
        _performanceLogger.Debug?.Write($"END GetCvBasedSourceTypeAsync result -> DetectionType: {classifierSourceType.DetectionType}");

        // Persisting comes before updating the data and the cache, so if the save throws, neither
        // of them is changed.
        await _persistenceService.SaveClassifierAsync(contentType, _performanceLogger.ElapsedMilliseconds);

        SetIndicateDataClassifierSourceType(data, classifierSourceType);
        _cache.AddOrUpdate(base64, classifierSourceType);

        return classifierSourceType;
    }
    
    private static void SetIndicateDataClassifierSourceType(IndicateElementData data, ClassifierSourceType sourceType)
    {
        data.ClassifierSourceType = sourceType;
    }
    
    /// <summary>
    /// Exact, case-sensitive match on the content type; for example "screen_form" gives
    /// ComputerVision with no UniversalExtractorType set, while "Document" or any unknown value
    /// gives None.
    /// </summary>
    private static ClassifierSourceType GetCvBasedClassifierSourceType(string contentType)
        => contentType switch
        {
            "document" => new ClassifierSourceType
            {
                DetectionType = DetectionType.UniversalExtractor,
                UniversalExtractorType = UniversalExtractorType.Document,
            },
            
            "screen_form" => new ClassifierSourceType
            {
                DetectionType = DetectionType.ComputerVision,
            },
            
            "screen_no_form" => new ClassifierSourceType
            {
                DetectionType = DetectionType.UniversalExtractor,
                UniversalExtractorType = UniversalExtractorType.Screen,
            },
            
            _ => new ClassifierSourceType
            {
                DetectionType = DetectionType.None,
            }
        };
}
