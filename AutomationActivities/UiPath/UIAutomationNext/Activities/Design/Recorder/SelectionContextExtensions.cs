/*
 * Turns recorder selection contexts into TargetAnchorable targets and search results. Each
 * AsTargetAnchorable overload takes a Main element as the target and Anchor elements as its
 * anchors, either deep copying them into a new object or reusing and modifying the stored ones.
 * The pending-changes overload also merges unapplied additions and removals through GetTarget and
 * GetAnchors. GetSearchResult needs every element valid, with a node and a search step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal static class SelectionContextExtensions
    {
        /// <summary>
        /// Null application data, null elements or no usable Main element give null; otherwise the
        /// click point, if any, is stored as PointOffset on the result.
        /// </summary>
        public static ITargetAnchorable AsTargetAnchorable(this ISelectionApplicationData applicationData, bool createClone = true)
        {
            var targetAnchorable = applicationData?.Elements.AsTargetAnchorable(createClone);
            if (targetAnchorable == null)
                return null;

            var point = applicationData.Point;
            if (point != null)
                targetAnchorable.PointOffset = point.ToPointOffset();

            return targetAnchorable;
        }

        /// <summary>
        /// Keeps only the elements that belong to the given application before building the target.
        /// </summary>
        public static ITargetAnchorable AsTargetAnchorable(this ISelectionContext context, IDescriptorElement application, bool createClone = true)
            => context?.Elements?
                          .Where(e => e.Application == application)
                          .AsTargetAnchorable(createClone);

        public static ITargetAnchorable AsTargetAnchorable(this IEnumerable<IElementInfo> contextElements, bool createClone = true)
        {
            var elements = contextElements?.AsReadOnlyCollection();
            // The first Main entry decides: if its Element is not an ITargetDescriptorElement the
            // result is null, even if a later Main entry would qualify.
            if (!(elements?.FirstOrDefault(e => e.Type == ElementType.Main)?.Element is ITargetDescriptorElement target))
                return null;

            TargetAnchorable resultTarget;
            if (createClone)
            {
                resultTarget = new TargetAnchorable();
                target.Element.DeepCopyTo(resultTarget);
            }
            else
            {
                // Without cloning, the stored object itself is returned and modified below, so it
                // must already be a TargetAnchorable; any other type yields null.
                resultTarget = target.Element as TargetAnchorable;
                if (resultTarget == null)
                    return null;
            }

            // Clears existing anchors so the list is rebuilt only from the Anchor entries, in
            // context order, instead of duplicating them.
            resultTarget.Anchors = null;

            var anchors = elements.Where(e => e.Type == ElementType.Anchor)
                                  .Select(e => e.Element)
                                  .OfType<ITargetDescriptorElement>()
                                  .ToArray();

            if (anchors.Length != 0)
            {
                foreach (var anchor in anchors)
                {
                    // Anchors are deep copied only when cloning; otherwise the context's own
                    // anchor objects are attached.
                    var anchorElement = createClone ? anchor.Element.DeepCopy() : anchor.Element;
                    resultTarget.AddAnchor(anchorElement);
                }
            }

            if (createClone)
                CleanImageDataIfNotUsed(resultTarget);

            return resultTarget;
        }


        public static ITargetAnchorable AsTargetAnchorable(this ISelectionContext context,
                                                           IDescriptorElement application,
                                                           ISelectionChanges pendingChanges,
                                                           bool createClone = true)
        {
            // Null only when context or its Elements is null; pendingChanges is dereferenced
            // without a null check below and must be supplied.
            var elements = context?.Elements?.Where(e => e.Application == application)
                                   .AsReadOnlyCollection();
            if (elements == null)
                return null;

            // The target may come from pending additions when the context has no Main element yet,
            // and is dropped if it is pending removal.
            var target = GetTarget(elements, application, pendingChanges);
            if (target == null)
                return null;

            TargetAnchorable resultTarget;
            if (createClone)
            {
                resultTarget = new TargetAnchorable();
                target.Element.DeepCopyTo(resultTarget);
            }
            else
            {
                resultTarget = target.Element as TargetAnchorable;
                if (resultTarget == null)
                    return null;
            }

            resultTarget.Anchors = null;

            var anchors = GetAnchors(elements, application, pendingChanges);

            if (anchors.Count > 0)
            {
                foreach (var anchor in anchors)
                {
                    var anchorElement = createClone ? anchor.Element.DeepCopy() : anchor.Element;
                    resultTarget.AddAnchor(anchorElement);
                }
            }

            if (createClone)
                CleanImageDataIfNotUsed(resultTarget);

            return resultTarget;
        }
        public static SearchResult GetSearchResult(this ISelectionContext context)
        {
            // Any invalid element, any element that is not a descriptor, lacks NodeX or has Step
            // None makes the whole result null.
            if (context.Elements == null
                || context.Elements.Any(e => e.Status == ElementStatus.Invalid))
            {
                return null;
            }

            var elements = context?.Elements?.Select(e => e.Element as ITargetDescriptorElement);
            if (elements == null || elements.Any(e => e == null || e.NodeX == null || e.Step == TargetSearchSteps.None))
            {
                return null;
            }

            List<ISearchTargetResult> listAnchors = new();

            var result = new SearchResult { Anchors = listAnchors };

            // Elements wrapping an ITargetAnchorable become the target, a later one replacing an
            // earlier; the rest are appended as anchors in order, e.g. [main, a1, a2] gives Target
            // main and Anchors [a1, a2]. If none qualifies, Target stays unset.
            foreach (ITargetDescriptorElement element in elements)
            {
                if (element?.Element is ITargetAnchorable)
                    result.Target = GetSearchTargetResult(element);
                else
                    listAnchors.Add(GetSearchTargetResult(element));
            }
            return result;
        }

        /// <summary>
        /// For every item from GetTargetAndAnchors, a non-empty ImageBase64 is set to null when
        /// IsImageBase64Used reports false; null or empty strings are left unchanged.
        /// </summary>
        public static void CleanImageDataIfNotUsed(this ITarget target)
        {
            target.GetTargetAndAnchors()
                  .ForEach(t => {
                      if (!string.IsNullOrEmpty(t.ImageBase64))
                      {
                          if (!t.IsImageBase64Used())
                              t.ImageBase64 = null;
                      }
                  });
        }

        /// <summary>
        /// Null in, null out; otherwise copies the node, search step and element into a new result.
        /// </summary>
        private static SearchTargetResult GetSearchTargetResult(ITargetDescriptorElement element)
            => element != null
                   ? new SearchTargetResult { UiNode = element.NodeX, SearchStep = element.Step, Target = element.Element }
                   : null;

        /// <summary>
        /// The context collection is already filtered to one application by the caller, so only the
        /// pending additions need the application check.
        /// </summary>
        private static ITargetDescriptorElement GetTarget(
            IReadOnlyCollection<IElementInfo> context,
            IDescriptorElement application,
            ISelectionChanges pendingChanges)
        {
            var targetDescriptor = context.FirstOrDefault(e => e.Type == ElementType.Main)?.Element as ITargetDescriptorElement;
            if (targetDescriptor == null)
                targetDescriptor = pendingChanges.Added.FirstOrDefault(a => a.Application == application && a.Type == ElementType.Main)?.Element as ITargetDescriptorElement;

            if (targetDescriptor != null)
            {
                // A pending removal of the same element wins over both the context entry and a
                // pending addition.
                var removed = pendingChanges.Removed.Any(p => p.Element == targetDescriptor);
                if (removed)
                    return null;
            }

            return targetDescriptor;
        }

        private static IReadOnlyCollection<ITargetDescriptorElement> GetAnchors(
            IReadOnlyCollection<IElementInfo> context,
            IDescriptorElement application,
            ISelectionChanges pendingChanges)
        {
            // Use addedAnchors to return the anchors in the order in which they were added
            var addedAnchors = pendingChanges.Added
                .Where(e => e.Application == application && e.Type == ElementType.Anchor)
                .Select(e => e.Element)
                .OfType<ITargetDescriptorElement>()
                .ToList();

            // Context anchors come first and pending additions follow, e.g. context [A1, A2],
            // added [A3], removed [A2] gives [A1, A3].
            var contextAnchors = context
                .Where(e => e.Type == ElementType.Anchor)
                .Select(e => e.Element)
                .OfType<ITargetDescriptorElement>().ToList();
            
            contextAnchors.AddRange(addedAnchors);
            
            // Remove the anchors which were also removed from the selection context
            contextAnchors.RemoveAll(a => pendingChanges.Removed.Any(r => r.Element == a));

            return contextAnchors
                .AsReadOnlyCollection();
        }
    }
}
