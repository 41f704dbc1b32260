using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.ActivityVerification.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityVerification
{
    /// <summary>
    /// Reads the verification target's text before the activity runs, then reports Success once
    /// the text read again differs from it.
    /// </summary>
    internal class TextChangesVerifyExecutionStrategy : BaseVerifyExecutionStrategy
    {
        private readonly IDriverService _driverService;

        public TextChangesVerifyExecutionStrategy(IDriverService driverService)
        {
            _driverService = driverService;
        }

        protected override async Task OnBeforeExecutionAsync(IVerifyExecutionStrategyContext context, CancellationToken token)
        {
            // Throws before any search when the context has no verification target.
            await base.OnBeforeExecutionAsync(context, token);

            var cache = new TextChangesVerifyExecutionCache();
            // The cache is attached before the search. If the node turns out invalid and this
            // throws, the context keeps a cache with no node.
            context.Cache = cache;

            var searchContext = GetSearchContext(context);
            // Before the action, the search waits up to the activity's own timeout rather than the
            // verify timeout.
            searchContext.Timeout = context.RuntimeContext.Timeout;
            var searchResult = await context.Activity.SearchAsync(searchContext, context.VerifyContext.Target, token);

            cache.Node = searchResult?.Target?.UiNode;
            if (!IsNodeValid(cache.Node))
            {
                throw new VerifyActivityExecutionException(UiPath_UIAutomationNext.ExceptionVerificationTargetNotFoundOrInvalid);
            }

            // The initial text is read once here. Later searches never refresh it.
            cache.InitialText = GetText(cache.Node);
        }

        protected override async Task<VerifyExecutionResult> OnVerificationAsync(IVerifyExecutionStrategyContext context, CancellationToken token)
        {
            // Throws if OnBeforeExecutionAsync did not run first, since then no cache of this type
            // exists.
            if (context?.Cache is not TextChangesVerifyExecutionCache cache)
            {
                throw new InvalidOperationException();
            }

            // The activity may have replaced the element, so it is searched for again with no wait.
            if (!IsNodeValid(cache.Node))
            {
                var searchContext = GetSearchContext(context);
                searchContext.Timeout = 0;
                var searchResult = await context.Activity.SearchAsync(searchContext, context.VerifyContext.Target, token);
                cache.Node = searchResult?.Target?.UiNode;
                if (!IsNodeValid(cache.Node))
                {
                    return VerifyExecutionResult.FailedWithRetry;
                }
            }

            // An ordinal comparison. For example, "abc" becoming "abcd" is a Success, while the
            // same text retries until the timeout.
            return GetText(cache.Node) != cache.InitialText
                ? VerifyExecutionResult.Success
                : VerifyExecutionResult.FailedWithRetry;
        }

        private string GetText(IUiNodeX node) => _driverService.GetAttribute<string>(node, UiNodeAttribute.Text);

        /// <summary>
        /// Null is checked first, so IsValid is never called with null.
        /// </summary>
        private bool IsNodeValid(IUiNodeX node) => node is not null && _driverService.IsValid(node);
    }
}
