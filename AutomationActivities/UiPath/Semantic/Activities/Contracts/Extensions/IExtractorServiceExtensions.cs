/*
 * Extracts a DOM for a UI node, retrying until the result has at least one element or maxAttempts
 * runs out. A too-many-requests HTTP error turns CV off for all later attempts, and other
 * exceptions are only logged. Each failed attempt is followed by a cancellable delay of 500 ms
 * unless another delay is given.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Contracts.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Contracts.Extensions;

public static class IExtractorServiceExtensions
{
    public static async Task<DOM> ExtractDOMWithRetryAsync(
        this IExtractorService service,
        IUiNodeX node,
        ExtractOptions options,
        TimeSpan? delayBetweenAttempts = null,
        int maxAttempts = 3,
        CancellationToken token = default)
    {
        // Logging happens only when the service also implements IServiceWithLogger; otherwise
        // every write below is skipped.
        var logger = (service as IServiceWithLogger)?.Logger;

        DOM? dom = null;

        for (var i = 0; i < maxAttempts; i++)
        {
            try
            {
                dom = await service.ExtractDOMAsync(node, options, token);
                // A null or empty Elements array counts as a failure, but that DOM stays in dom as
                // the fallback.
                if (dom.Elements is { Length: > 0 })
                    return dom;
                
                logger?.Debug?.Write($"DOM extraction failed, retrying... Attempt {i + 1}/{maxAttempts}");
            }
            catch (HttpServiceException e) when (e.StatusCode.IsTooManyRequests())
            {
                logger?.Error?.Write(e.Message);
                logger?.Warning?.Write("Disabling CV for current request");
                // The `with` copy replaces the local options only, so the caller's instance keeps
                // CV enabled.
                options = options with { EnableCV = false };
            }
            catch (Exception e)
            {
                logger?.Exception(e);
            }

            await Task.Delay(delayBetweenAttempts ?? TimeSpan.FromMilliseconds(500), token);
        }

        // Returns the last DOM seen, which may have no elements, or null when every attempt threw
        // or maxAttempts is below one.
        return dom!;
    }
}
