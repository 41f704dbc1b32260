using UiPath.UIAutomationNext.Extensions;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Contracts;
using UiPath.Shared.Text;

namespace UiPath.Semantic.Activities.Services;

internal partial class DOMExtractorService : BaseExtractor<ExtractDOMRequest>, IDOMExtractorService
{
    /// <summary>
    /// Decides whether an iframe element is skipped during extraction. When ads are enabled,
    /// nothing is skipped; otherwise only elements whose tag is iframe are candidates.
    /// </summary>
    internal static bool IsIgnorableIFrame(
        DOMExtractorService.AnalysisRequest request,
        WebElementData e)
    {
        if (request.EnableAds)
        {
            return false;
        }

        if (!e.IsIFrameByTag())
        {
            return false;
        }

        // An id matching any wildcard pattern in the ad iframe ids marks the frame as ignorable.
        // This happens even under full extraction, because this check runs before that flag is
        // read.
        string[]? ignorableIFrameIds = request.Config?.Ads?.IFrameIds;
        if (!e.Id.IsNullOrEmpty() && ignorableIFrameIds?
                .Any(i => TextMatcher.IsWildcardMatch(i, e.Id!)) is true)
        {
            return true;
        }
            
        // Full extraction keeps captcha frames, so the src patterns below are consulted only when
        // it is off.
        if (request.EnableFullExtraction)
        {
            return false;
        }
            
        // A null config, an empty src or no patterns all yield false, so the frame is kept.
        string[]? urls = request.Config?.Captcha?.IFrameUrls;
        return !e.IFrameSrc.IsNullOrEmpty() && urls?
            .Any(i => TextMatcher.IsWildcardMatch(i, e.IFrameSrc!)) is true;
    }
    
    private static bool HasParentButtonWithSimilarRegion(
        DOMCache cache,
        WebElementData element)
    {
        // True only when a button ancestor exists and its absolute region is similar to the
        // element's own region. An element with no button ancestor is never reported.
        return cache.TryGetParent(element, e => e.IsButtonElement(), out WebElementData? parent)
               && parent.AbsoluteRegion.IsSimilar(element.AbsoluteRegion);
    }

    /// <summary>
    /// Holds the options for one page analysis. Every member is init-only except
    /// EnableSessionHistory, which can still be changed after construction.
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    internal record AnalysisRequest
    {
        private readonly DOMFrameworkTypeWithVariant _framework;
        public DOMFrameworkTypeWithVariant Framework
        {
            get => _framework;
            init => _framework = value;
        }

        private readonly IDOMExtractorFramework _frameworkHandler;
        public IDOMExtractorFramework FrameworkHandler
        {
            get => _frameworkHandler;
            init => _frameworkHandler = value;
        }

        private readonly Task<DOMCVData?> _cvTask;
        public Task<DOMCVData?> CVTask
        {
            get => _cvTask;
            init => _cvTask = value;
        }

        private readonly Task<IBrowserDebuggerScope?> _debuggerAttachTask;
        public Task<IBrowserDebuggerScope?> DebuggerAttachTask
        {
            get => _debuggerAttachTask;
            init => _debuggerAttachTask = value;
        }

        private readonly bool _isInIFrame;
        public bool IsInIFrame
        {
            get => _isInIFrame;
            init => _isInIFrame = value;
        }

        private readonly int _rootElementId;
        public int RootElementId
        {
            get => _rootElementId;
            init => _rootElementId = value;
        }

        private readonly string? _sessionId;
        public string? SessionId
        {
            get => _sessionId;
            init => _sessionId = value;
        }

        private readonly Action<string, long>? _progressAction;
        public Action<string, long>? ProgressAction
        {
            get => _progressAction;
            init => _progressAction = value;
        }

        private readonly bool _enableAutoAnchors;
        public bool EnableAutoAnchors
        {
            get => _enableAutoAnchors;
            init => _enableAutoAnchors = value;
        }

        private readonly bool _enableTopLayerDetection;
        public bool EnableTopLayerDetection
        {
            get => _enableTopLayerDetection;
            init => _enableTopLayerDetection = value;
        }

        private readonly bool _enableFullExtraction;
        public bool EnableFullExtraction
        {
            get => _enableFullExtraction;
            init => _enableFullExtraction = value;
        }

        private readonly bool _extractCVTables;
        public bool ExtractCVTables
        {
            get => _extractCVTables;
            init => _extractCVTables = value;
        }

        private readonly bool _extractFrameworkTables;
        public bool ExtractFrameworkTables
        {
            get => _extractFrameworkTables;
            init => _extractFrameworkTables = value;
        }

        private readonly DOMExtractorConfig? _config;
        public DOMExtractorConfig? Config
        {
            get => _config;
            init => _config = value;
        }

        private readonly DOMRecoveryCache? _recoveryCache;
        public DOMRecoveryCache? RecoveryCache
        {
            get => _recoveryCache;
            init => _recoveryCache = value;
        }

        private readonly string[]? _webAttributes;
        public string[]? WebAttributes
        {
            get => _webAttributes;
            init => _webAttributes = value;
        }

        private readonly ElementDefinitionMatchMode _elementDefinitionMatchMode;
        public ElementDefinitionMatchMode ElementDefinitionMatchMode
        {
            get => _elementDefinitionMatchMode;
            init => _elementDefinitionMatchMode = value;
        }

        private readonly bool _enableFieldStateExtraction;
        public bool EnableFieldStateExtraction
        {
            get => _enableFieldStateExtraction;
            init => _enableFieldStateExtraction = value;
        }

        private readonly DOMExtractionNodeType? _extractionNodeType;
        public DOMExtractionNodeType? ExtractionNodeType
        {
            get => _extractionNodeType;
            init => _extractionNodeType = value;
        }

        private readonly string? _previousSessionId;
        public string? PreviousSessionId
        {
            get => _previousSessionId;
            init => _previousSessionId = value;
        }

        /// <summary>
        /// The only field that is not readonly. Its setter can change the value on an existing
        /// request, and record copies made with `with` carry the current value.
        /// </summary>
        private bool _enableSessionHistory;
        public bool EnableSessionHistory
        {
            get => _enableSessionHistory;
            set => _enableSessionHistory = value;
        }

        private readonly bool _enableTextNodes;
        public bool EnableTextNodes
        {
            get => _enableTextNodes;
            init => _enableTextNodes = value;
        }

        private readonly bool _enableAds;
        public bool EnableAds
        {
            get => _enableAds;
            init => _enableAds = value;
        }
    }

    /// <summary>
    /// Holds the element definitions, raw elements and CV data produced by one analysis.
    /// </summary>
    private class AnalysisResponse
    {
        /// <summary>
        /// The init accessors replace null with an empty array, so neither array property is ever
        /// null.
        /// </summary>
        private readonly ElementDefinition[] _elementDefinitions = Array.Empty<ElementDefinition>();
        public ElementDefinition[] ElementDefinitions
        {
            get => _elementDefinitions;
            init => _elementDefinitions = value ?? Array.Empty<ElementDefinition>();
        }

        private readonly DOMRawUiNodeElement[] _elements = Array.Empty<DOMRawUiNodeElement>();
        public DOMRawUiNodeElement[] Elements
        {
            get => _elements;
            init => _elements = value ?? Array.Empty<DOMRawUiNodeElement>();
        }

        public DOMCVData? CVData { get; init; }

        public AnalysisResponse MergeWith(AnalysisResponse? response)
        {
            if (response is null)
            {
                return this;
            }

            // Keeps only definitions from the other response that no existing definition matches
            // exactly, so duplicates are dropped but near matches are kept. Example: this holds A
            // and B, the other holds B and C, the result holds A, B and C.
            var diff = response.ElementDefinitions.Where(re =>
                !ElementDefinitions.Any(e => e.Equals(re, ElementDefinitionMatchMode.Exact)));
            
            // Returns a new instance and never changes either input. Elements are concatenated
            // without removing duplicates, and this instance's entries always come first.
            return new AnalysisResponse
            {
                Elements = Elements.Concat(response.Elements).ToArray(),
                ElementDefinitions = ElementDefinitions.Concat(diff).ToArray(),
                CVData = CVData ?? response.CVData
            };
        }
    }
}
