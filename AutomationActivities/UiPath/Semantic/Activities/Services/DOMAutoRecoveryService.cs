/*
 * Re-extracts a DOM schema for the request's target node and maps each remaining element's target
 * identifier onto the freshly extracted elements, running this inside a retry loop. Each attempt
 * calls ExtractAsync once, then GetRecoveredElement for every remaining element. Attempts share a
 * history of what each one recovered. A complete mapping is returned at once. A partial mapping is
 * accepted only after three consecutive attempts recovered the same identifiers, and any other
 * outcome returns null.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Services;

internal class DOMAutoRecoveryService : IDOMAutoRecoveryService
{
    #region Constructor
    public DOMAutoRecoveryService(
        IDOMExtractorService domExtractorService,
        ITaggedLoggerFactory loggerFactory
    )
    {
        _domExtractorService = domExtractorService;
        _logger = loggerFactory.Create<DOMAutoRecoveryService>();
    }
    #endregion Constructor

    #region Public Methods

    public async Task<SchemaMatchingElement[]?> RunAutoRecoveryAsync(DOMAutoRecoveryRequest request, CancellationToken token)
    {
        // Both locals are captured by the retry delegate, so they persist across attempts: history
        // holds one list per attempt, and retryNo numbers the log lines.
        var history = new List<List<SchemaMatchingElement>>();
        var retryNo = 0;
        return await Retry<SchemaMatchingElement[]?>.DoAsync(async () =>
        {
            _logger.Info?.Write($"RunAutoRecoveryAsync attempt no. {++retryNo} ::: START");
            _logger.Info?.Write($"RunAutoRecoveryAsync attempt no. {retryNo} ::: run DOMExtraction");
            var schema = await ExtractAsync(request, token);
            var elements = schema?.GetElements()?.ToArray();
            _logger.Info?.Write($"RunAutoRecoveryAsync attempt no. {retryNo} ::: analysis done with {elements?.Length ?? 0} elements identified");
            // Cancellation is checked after extraction, before any matching work on the new
            // elements.
            token.ThrowIfCancellationRequested();
            var recovered = new List<SchemaMatchingElement>();
            // Matched entries keep the source element and score from the request and only swap in
            // the newly found target element.
            request.RemainingElements.ForEach(re =>
            {
                var target = GetRecoveredElement(re.TargetIdentifier, elements!);
                if (target is not null)
                {
                    recovered.Add(
                        new SchemaMatchingElement
                        {
                            TargetElement = target,
                            SourceElement = re.SourceElement,
                            Score = re.Score,
                        }
                    );
                }
            });
            // The current attempt is added before the checks below, so history[^1] is always this
            // attempt and history[^2] and history[^3] are the two before it.
            history.Add(recovered);
            if (recovered.Count == 0) // nothing recovered -> stop
            {
                _logger.Info?.Write($"RunAutoRecoveryAsync attempt no. {retryNo} ::: FAIL nothing recovered");
                return null;
            }
            if (recovered.Count == request.RemainingElements.Count) // all remaining elements recovered -> exit with result
            {
                _logger.Info?.Write($"RunAutoRecoveryAsync attempt no. {retryNo} ::: OK all elements recovered");
                return recovered.ToArray();
            }
            // Identifiers are compared through TargetIdentifier only. For example, if 3 elements
            // remain and attempts one to three each recover only A and B, the third attempt
            // returns those two.
            if (history.Count >= 3 && history[^2].ContentEquals(recovered, (se1, se2) => se1.TargetIdentifier == se2.TargetIdentifier) && history[^3].ContentEquals(recovered, (se1, se2) => se1.TargetIdentifier == se2.TargetIdentifier)) // same elements recovered for 3 attempts -> exit with partial result
            {
                _logger.Info?.Write($"RunAutoRecoveryAsync attempt no. {retryNo} ::: OK elements partially recovered [{recovered.Count} / {request.RemainingElements.Count}] for 3 attempts");
                return recovered.ToArray();
            }
            _logger.Info?.Write($"RunAutoRecoveryAsync attempt no. {retryNo} ::: FAIL elements partially recovered [{recovered.Count} / {request.RemainingElements.Count}] -> {string.Join(", ", recovered.Select(r => r.TargetIdentifier))}");
            return null;  //next test
        },
        retryCount: 0, // to retry until cancellationToken is not cancelled
        timeout: 10_000,  // each 10 seconds
        delayOptions: DelayOptions.Short); // after each 0.3 seconds delay
    }

    #endregion Public Methods

    #region Private Methods

    private async Task<Schema?> ExtractAsync(DOMAutoRecoveryRequest request, CancellationToken token)
    {
        var data = new IndicateElementData
        {
            Node = request.TargetNode,
            BrowserType = request.BrowserType
        };
        // CV detection is disabled and Similar match mode is used, so recovery relies on the DOM
        // extraction alone.
        var extractDOMRequest = new ExtractDOMRequest
        {
            IndicateData = data,
            RecoveryCache = request.RecoveryCache,
            EnableCVElementDetection = false,
            ElementDefinitionMatchMode = ElementDefinitionMatchMode.Similar,
            DebuggerScope = request.DebuggerScope
        };
        return await _domExtractorService.GetSchemaAsync(extractDOMRequest, token);
    }

    private ISchemaElement? GetRecoveredElement(string targetIdentifier, IEnumerable<ISchemaElement> elements)
    {
        // An exact identifier match is tried first. Only if that fails are both sides trimmed of
        // leading and trailing asterisks and spaces, so "*Submit " matches "Submit" but "Sub*mit"
        // does not.
        var ret = elements.FirstOrDefault(e => e.GetIdentifier() == targetIdentifier);
        if (ret == null)
        {
            targetIdentifier = targetIdentifier.Trim(_ignorableChars);
            ret = elements.FirstOrDefault(e => e.GetIdentifier().Trim(_ignorableChars) == targetIdentifier);
        }
        return ret;
    }

    #endregion Private Methods

    #region Fields

    /// <summary>
    /// These are the characters stripped from both ends of identifiers in the fallback comparison.
    /// </summary>
    private readonly static char[] _ignorableChars = new[] { '*', ' ' };
    private readonly IDOMExtractorService _domExtractorService;
    private readonly ITaggedLogger _logger;

    #endregion Fields
}
