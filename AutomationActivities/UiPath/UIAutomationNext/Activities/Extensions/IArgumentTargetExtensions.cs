/*
 * Registers the runtime arguments of a UI target and its anchors with workflow activity metadata,
 * and lists a target together with its anchors. Each CacheMetadata overload wraps its metadata's
 * AddRuntimeArgument in a handler and passes it, with a name formatter, to CacheMetadataInternal.
 * The target is registered first under the plain prefix. Each anchor that is also an
 * IArgumentTarget is then registered with "A{index}-" inserted after the prefix, so the argument
 * names stay distinct. CacheMetadataInternal adds the anchorable-only arguments before the
 * selector and text arguments that every target has.
 */
using System;
using System.Activities;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Extensions
{
    internal static class IArgumentTargetExtensions
    {
        /// <summary>
        /// Shaped like AddRuntimeArgument so both metadata kinds share one registration routine;
        /// CacheMetadataInternal never passes isRequired, so every argument is registered as not
        /// required.
        /// </summary>
        private delegate void AddRuntimeArgumentHandler(Argument argument, string runtimeName, bool isRequired = false);
        /// <summary>
        /// Lazy sequence: the target first, then only those anchors that are IArgumentTarget; a
        /// null target gives an empty sequence.
        /// </summary>
        public static IEnumerable<IArgumentTarget> GetTargetAndAnchors(this IArgumentTarget target)
        {
            if (target is null)
            {
                yield break;
            }
            yield return target;
            foreach (IArgumentTarget anchor in target.GetAnchors().OfType<IArgumentTarget>())
            {
                yield return anchor;
            }
        }

        public static void CacheMetadata(this IArgumentTarget target, CodeActivityMetadata metadata, string runtimeArgumentsPrefix = null)
        {
            // With a null prefix, null + s is just s, so the target's arguments carry their bare
            // member names.
            CacheMetadataInternal(target, (argument, name, required) => metadata.AddRuntimeArgument(argument, name, required), s => runtimeArgumentsPrefix + s);

            // anchors
            var index = 0;
            foreach (var anchor in target.GetAnchors().OfType<IArgumentTarget>())
            {
                // Example: prefix "P", second anchor, FullSelectorArgument gives
                // "PA1-FullSelectorArgument". The lambda captures index by reference, but it is
                // called inside CacheMetadataInternal before index++ runs, so it reads the current
                // anchor's number.
                CacheMetadataInternal(anchor, (argument, name, required) => metadata.AddRuntimeArgument(argument, name, required), s => $"{runtimeArgumentsPrefix}A{index}-{s}");
                index++;
            }
        }

        public static void CacheMetadata(this IArgumentTarget target, NativeActivityMetadata metadata, string runtimeArgumentsPrefix = null)
        {
            CacheMetadataInternal(target, (argument, name, required) => metadata.AddRuntimeArgument(argument, name, required), s => runtimeArgumentsPrefix + s);

            // anchors
            var index = 0;
            foreach (var anchor in target.GetAnchors().OfType<IArgumentTarget>())
            {
                CacheMetadataInternal(anchor, (argument, name, required) => metadata.AddRuntimeArgument(argument, name, required), s => $"{runtimeArgumentsPrefix}A{index}-{s}");
                index++;
            }
        }

        /// <summary>
        /// A null formatter means the names are used unchanged.
        /// </summary>
        private static void CacheMetadataInternal(IArgumentTarget target,AddRuntimeArgumentHandler addArgHandler, Func<string, string> argumentNameFormat = null)
        {
            if (argumentNameFormat is null)
            {
                argumentNameFormat = s => s;
            }

            if (target is ITargetAnchorable anchorableTarget)
            {
                addArgHandler(anchorableTarget.ScopeSelectorArgument, argumentNameFormat(nameof(anchorableTarget.ScopeSelectorArgument)));
                addArgHandler(anchorableTarget.WaitForReadyArgument, argumentNameFormat(nameof(anchorableTarget.WaitForReadyArgument)));
                // Offsets are registered under the formatted names "X" and "Y", not member names.
                addArgHandler(anchorableTarget.PointOffset?.X, argumentNameFormat("X"));
                addArgHandler(anchorableTarget.PointOffset?.Y, argumentNameFormat("Y"));
            }

            // These five arguments are registered for every target, whether or not it is
            // anchorable.
            addArgHandler(target.FullSelectorArgument, argumentNameFormat(nameof(target.FullSelectorArgument)));
            addArgHandler(target.FuzzySelectorArgument, argumentNameFormat(nameof(target.FuzzySelectorArgument)));           
            addArgHandler(target.NativeTextArgument, argumentNameFormat(nameof(target.NativeTextArgument)));            
            addArgHandler(target.CvTextArgument, argumentNameFormat(nameof(target.CvTextArgument)));            
            addArgHandler(target.SemanticTextArgument, argumentNameFormat(nameof(target.SemanticTextArgument)));            
        }      
    }
}
