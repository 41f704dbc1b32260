/*
 * Carries the inputs of a text-reading call: the node, timeout, optional text filter and browser
 * type, plus the rules IsEnabled uses to decide which GetTextMethod values may run.
 */
using System;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <inheritdoc />
    internal class GetTextRequest : IGetTextRequest
    {
        /// <inheritdoc />
        public IUiNodeX NodeX { get; set; }

        /// <inheritdoc />
        public int Timeout { get; set; }

        /// <inheritdoc />
        public Func<string, bool> TextFilteringFunc { get; set; }

        public GetTextMethod EnforcedMethod { get; set; }
        public NBrowserType BrowserType { get; set; } = NBrowserType.None;

        /// <inheritdoc />
        public bool IsEnabled(GetTextMethod method)
        {
            // An enforced method overrides everything, IsNativeScrapingAllowed included, so only
            // that exact method is enabled.
            if (EnforcedMethod != GetTextMethod.None)
            {
                return EnforcedMethod == method;
            }

            // Without an enforced method, every method is enabled except NativeScrapping when
            // native scraping is switched off.
            if (method == GetTextMethod.NativeScrapping && !IsNativeScrapingAllowed)
            {
                return false;
            }
            return true;
        }

        public bool IsNativeScrapingAllowed { get; set; } = true;
    }
}
