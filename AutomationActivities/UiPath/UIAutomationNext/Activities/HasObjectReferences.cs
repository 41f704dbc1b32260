using System.Collections.Generic;
using System.Linq;
using UiPath.Shared.ObjectLibrary;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// The object library references of an activity's targets, for IHasObjectReferences.
    /// </summary>
    internal static class HasObjectReferences
    {
        /// <summary>
        /// Each reference once, in the order of the targets; missing targets and targets linked
        /// to no library entry give none.
        /// </summary>
        public static IReadOnlyList<string> GetReferences(params IObjectReference[] targets)
        {
            return (targets ?? new IObjectReference[0])
                .Select(target => target?.Reference)
                .Where(reference => !string.IsNullOrEmpty(reference))
                .Distinct()
                .ToList();
        }
    }
}
