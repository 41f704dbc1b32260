/*
 * Sorts ElementTypeSource values into families (DOM variants, Framework, Pattern, CV and
 * ElementDefinition) and ranks them through GetPriority, which builds on the single-family tests.
 * The combined predicates are plain ORs of those tests.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class ElementTypeSourceExtensions
    {
        /// <summary>
        /// Counts all six DOM-derived sources as DOM based. A new DOM variant must be added here,
        /// or it gets priority 0 and fails every DOM check.
        /// </summary>
        public static bool IsDOMBased(this ElementTypeSource source)
        {
            return source switch
            {
                ElementTypeSource.DOM
                or ElementTypeSource.DOMLabelFor
                or ElementTypeSource.DOMParent
                or ElementTypeSource.DOMLabelParent
                or ElementTypeSource.DOMSibling
                or ElementTypeSource.DOMFeatures => true,
                _ => false,
            };
        }

        public static bool IsFrameworkBased(this ElementTypeSource source)
        {
            return source == ElementTypeSource.Framework;
        }

        public static bool IsPatternBased(this ElementTypeSource source)
        {
            return source == ElementTypeSource.Pattern;
        }

        public static bool IsFrameworkOrPatternBased(this ElementTypeSource source)
        {
            return source.IsFrameworkBased() ||
                   source.IsPatternBased();
        }

        /// <summary>
        /// True for Framework, Pattern and the six DOM variants. CV, ElementDefinition and any
        /// other value give false.
        /// </summary>
        public static bool IsDOMOrFrameworkOrPatternBased(this ElementTypeSource source)
        {
            return source.IsDOMBased() ||
                   source.IsFrameworkOrPatternBased();
        }

        public static bool IsCvBased(this ElementTypeSource source)
        {
            return source == ElementTypeSource.CV;
        }

        public static bool IsElementDefinitionBased(this ElementTypeSource source)
        {
            return source == ElementTypeSource.ElementDefinition;
        }

        /// <summary>
        /// True only for CV or ElementDefinition, the two sources that GetPriority ranks lowest
        /// among the named families.
        /// </summary>
        public static bool IsCvOrElementDefinitionBased(this ElementTypeSource source)
        {
            return source.IsCvBased() || source.IsElementDefinitionBased();
        }

        /// <summary>
        /// Ranks Pattern 5, Framework 4, any DOM variant 3, CV 2, ElementDefinition 1 and any other
        /// value 0. Each value matches at most one branch, so the order of the checks does not
        /// change the result. All six DOM variants share 3, so DOMSibling ranks the same as DOM.
        /// </summary>
        public static int GetPriority(this ElementTypeSource source)
        {
            if (source.IsPatternBased())
            {
                return 5;
            }
            if (source.IsFrameworkBased())
            {
                return 4;
            }
            if (source.IsDOMBased())
            {
                return 3;
            }
            if (source.IsCvBased())
            {
                return 2;
            }
            if (source.IsElementDefinitionBased())
            {
                return 1;
            }
            return 0;
        }
    }
}
