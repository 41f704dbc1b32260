/*
 * Registers a SearchedElement's runtime arguments: its target's arguments under the
 * "SearchedElement" prefix, then Timeout and OutUiElement under dotted names.
 */
using System.Activities;
using UiPath.Core;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Extensions
{
    internal static class SearchedElementExtensions
    {
        private const string Prefix = "SearchedElement";
        public static void CacheMetadata(this SearchedElement element, NativeActivityMetadata metadata)
        {
            // The Target is replaced by whatever RuntimeHelper.Resolve returns, so the arguments
            // registered below are those of that object.
            if(element.Target != null)
                element.Target = RuntimeHelper.Resolve(element.Target);
            // Target arguments get names like "SearchedElementFullSelectorArgument", and anchor
            // arguments names like "SearchedElementA0-FullSelectorArgument".
            element.Target?.CacheMetadata(metadata, Prefix);      

            metadata.AddRuntimeArgument(element.Timeout, $"{nameof(SearchedElement)}.{nameof(SearchedElement.Timeout)}");
            metadata.AddRuntimeArgument(element.OutUiElement, $"{nameof(SearchedElement)}.{nameof(SearchedElement.OutUiElement)}");
        }      
    }
}
