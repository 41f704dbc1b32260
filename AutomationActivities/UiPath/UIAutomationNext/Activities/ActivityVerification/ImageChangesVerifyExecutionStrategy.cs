/*
 * Verifies that the target element's appearance changed after the activity ran. Before execution,
 * OnBeforeExecutionAsync locates the target, takes a screenshot of it, and stores the node and
 * image in an ImageChangesVerifyExecutionCache on the context. Each verification attempt re-finds
 * the node if it became invalid, takes a new screenshot, and reports Success once the vision
 * service no longer finds the two images similar. Because the cache links these calls,
 * OnBeforeExecutionAsync must run before OnVerificationAsync. GetCustomException reads the cache
 * afterwards to explain a lost image-based target.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.ActivityVerification.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityVerification
{
    internal class ImageChangesVerifyExecutionStrategy
        : BaseVerifyExecutionStrategy, IVerifyExecutionExceptionProvider
    {
        /// <summary>
        /// Passed to IsSimilar for every comparison, and any pair the vision service does not deem
        /// similar at this value counts as a change.
        /// </summary>
        private const double MatchThreshold = 1.0;

        private readonly IDriverService _driverService;
        private readonly IVisionService _visionService;
        private readonly IActivityActionService _activityActionService;

        public ImageChangesVerifyExecutionStrategy(
            IDriverService driverService, 
            IVisionService visionService, 
            IActivityActionService activityActionService)
        {
            _driverService = driverService;
            _visionService = visionService;
            _activityActionService = activityActionService;
        }

        public Exception GetCustomException(IVerifyExecutionStrategyContext context)
        {
            if (context is null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            var verifyContext = context.VerifyContext;
            // Only image-based targets get the custom message, and only when OnVerificationAsync
            // cleared Node after failing to re-find the target. Every other case returns null.
            if (verifyContext?.Target?.TargetType == TargetType.Image)
            {
                var cache = context.Cache as ImageChangesVerifyExecutionCache;
                if (cache is not null && cache.Node is null)
                {
                    return new VerifyActivityExecutionException(
                        UiPath_UIAutomationNext.ExceptionCheckActivity + Environment.NewLine +
                        UiPath_UIAutomationNext.SelectNotImageBased);
                }
            }

            return null;
        }

        protected override async Task OnBeforeExecutionAsync(IVerifyExecutionStrategyContext context, CancellationToken token)
        {
            await base.OnBeforeExecutionAsync(context, token);

            var cache = new ImageChangesVerifyExecutionCache();
            // The cache is attached before the search, so it is already on the context if a later
            // step throws.
            context.Cache = cache;

            var runtimeContext = context.RuntimeContext;
            var verifyContext = context.VerifyContext;

            // This search waits with the runtime context's timeout, unlike the zero-timeout
            // searches made during verification.
            var searchRuntimeContext = GetBeforeExecutionSearchContext(context);
            var searchResult = await context.Activity.SearchAsync(
                                searchRuntimeContext,
                                verifyContext.Target, token);

            cache.Node = searchResult?.Target?.UiNode;

            if (!IsNodeValid(cache.Node))
            {
                if (verifyContext.Target.TargetType == TargetType.Image)
                {
                    throw new VerifyActivityExecutionException(
                        UiPath_UIAutomationNext.ExceptionVerificationTargetNotFoundOrInvalid + Environment.NewLine +
                        UiPath_UIAutomationNext.SelectNotImageBased);
                }

                throw new VerifyActivityExecutionException(
                    UiPath_UIAutomationNext.ExceptionVerificationTargetNotFoundOrInvalid);
            }

            // The initial screenshot uses the activity's execute timeout, and a null or non-Bitmap
            // image aborts with an exception.
            var bitmap = await GetNodeImageAsync(cache.Node, runtimeContext.GetExecuteTimeout(), token);
            if (bitmap is null)
            {
                throw new VerifyActivityExecutionException(
                    UiPath_UIAutomationNext.ExceptionVerificationImageCouldNotBeRetrieved);
            }

            cache.InitialImage = bitmap;
        }

        protected override async Task<VerifyExecutionResult> OnVerificationAsync(IVerifyExecutionStrategyContext context, CancellationToken token)
        {
            // A missing cache means OnBeforeExecutionAsync did not run for this context.
            var cache = context?.Cache as ImageChangesVerifyExecutionCache;
            if (cache is null)
            {
                throw new InvalidOperationException();
            }

            var verifyContext = context.VerifyContext;
            if (!IsNodeValid(cache.Node))
            {
                // A zero-timeout search makes one look per attempt and leaves the waiting to the
                // base retry loop.
                var runtimeContext = GetVerificationSearchContext(context);
                var searchResult = await context.Activity.SearchAsync(
                    runtimeContext,
                    verifyContext.Target, token);
                cache.Node = searchResult?.Target?.UiNode;

                if (!IsNodeValid(cache.Node))
                {
                    if (verifyContext.Target.TargetType != TargetType.Image)
                    {
                        return VerifyExecutionResult.FailedWithRetry;
                    }

                    // Clearing Node makes GetCustomException return its image-specific message,
                    // and Failed stops retrying for image targets.
                    cache.Node = null;
                    return VerifyExecutionResult.Failed;
                }
            }

            // The using declaration disposes the current image at the end of each attempt, while
            // the initial image stays in the cache.
            using var currentImage = await GetNodeImageAsync(cache.Node, verifyContext.Timeout, token);
            if(currentImage is null)
            {
                return VerifyExecutionResult.FailedWithRetry;
            }

            // Success comes only when the vision service reports the images as not similar. A
            // similar image means no change yet, so the attempt retries.
            if (!_visionService.IsSimilar(cache.InitialImage, currentImage, MatchThreshold))
            {
                return VerifyExecutionResult.Success;
            }

            return VerifyExecutionResult.FailedWithRetry;
        }

        private bool IsNodeValid(IUiNodeX node)
        {
            // A node counts as valid only if it is non-null and the driver service still accepts
            // it.
            return node is not null && _driverService.IsValid(node);
        }

        private async Task<Bitmap> GetNodeImageAsync(IUiNodeX node, int timeout, CancellationToken token)
        {
            // No delay and no file written, so the capture is returned in memory.
            var takeScreenshotData = new TakeScreenshotData
            {
                DelayBefore = 0,
                FileName = null,
                Mode = NFileNameMode.NoFile,
                NodeX = node,
                Timeout = timeout
            };

            var takeScreenshotResult = await _activityActionService.TakeScreenshotAsync(
                takeScreenshotData, token);

            // A non-Bitmap image yields null through the as cast, and callers treat that as a
            // failed capture.
            return takeScreenshotResult.Image as Bitmap;
        }

        private static IRuntimeContext GetVerificationSearchContext(IVerifyExecutionStrategyContext context)
        {
            var runtimeContext = GetSearchContext(context);
            runtimeContext.Timeout = 0;
            return runtimeContext;
        }

        private static IRuntimeContext GetBeforeExecutionSearchContext(IVerifyExecutionStrategyContext context)
        {
            // The timeout is taken from context.RuntimeContext, overriding the verification
            // timeout that GetSearchContext set.
            var verifyContext = context.RuntimeContext;
            var runtimeContext = GetSearchContext(context);
            runtimeContext.Timeout = verifyContext.Timeout;
            return runtimeContext;
        }
    }
}
