/*
 * Offers a Special Keys autocomplete entry for string-convertible properties marked with
 * SupportsSpecialKeysAttribute. GetOptions reads the location and the model property from the
 * context dictionary. It maps the text composer to replacing the expression and the property
 * editor to appending it, then yields one parent option. That option's children are produced
 * lazily, one per SpecialKey enum name. Each child's expression is the converted key name in
 * quotes followed by .ToString, and the wrapper's ActionType tells the host whether to append or
 * replace.
 */
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Themes;
using UiPath.UIAutomationNext.Models;
using UiPath.Shared.Activities.Design.Extensions;
using System;
using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Properties;
using UiPath.Activities.Contracts.Services;

namespace UiPath.UIAutomationNext.Activities.Design.Business
{
    class AutoCompleteOptionWrapper : AutoCompleteOption
    {
        public bool AppendExpression { get ; set; }

        public override string ActionType => AppendExpression ? "AppendExpression" : "ReplaceExpresssion";
    }

    class SpecialKeysAutoCompleteService : AutoCompleteService
    {
        public override IEnumerable<AutoCompleteOption> GetOptions(Type autocompleteType, Dictionary<string, object> context, Type targetType, string memberName, params Object[] memberNameArguments)
        {
            // A null target type, or one without a converter able to produce strings, gives false
            // here, so such a type qualifies only if it is string itself.
            var autocompleteSupported = targetType?.GetTypeConverter()?.CanConvertTo(typeof(string)) ?? false;
            var supportedType = targetType == typeof(string) || autocompleteSupported;

            // A different service type, a missing context or an unsupported target type all yield
            // an empty sequence.
            if (context == null || autocompleteType != typeof(AutoCompleteService) || !supportedType )
            {
                yield break;
            }

            if (!context.ContainsKey("AutoCompleteLocation") || !context.ContainsKey("ModelPropertyKey"))
            {
                yield break;
            }

            var autoCompleteLocation = context["AutoCompleteLocation"] as string;
            // A context value of another type becomes null through "as" and ends the sequence
            // below.
            var modelProperty = context["ModelPropertyKey"] as ModelProperty;
            if (modelProperty == null)
            {
                yield break;
            }

            bool appendExpression;
            if (autoCompleteLocation == "TextComposerLocation")
            {
                appendExpression = false;
            }
            else if (autoCompleteLocation == "PropertyEditorLocation")
            {
                appendExpression = true;
            }
            else
            {
                // Any location other than the two known ones yields nothing.
                yield break;
            }

            // Only properties carrying the attribute get the option; all others get an empty
            // sequence.
            if (modelProperty.Attributes.OfType<Attribute>().Any(a=>a is SupportsSpecialKeysAttribute))
            {
                yield return new AutoCompleteOption
                {
                    Label = UiPath_UIAutomationNext.SpecialKeysLabel,
                    IconBrushUri = SpecialKeysIconMapper.GetDefaultIcon(),
                    Children = GetSpecialKeys(appendExpression)
                };
            }
        }

        private IEnumerable<AutoCompleteOption> GetSpecialKeys(bool append)
        {
            foreach (var name in Enum.GetNames(typeof(SpecialKey)))
            {
                // For the name Enter, the expression is the lowercase "enter" passed through
                // ToSpecialKey, wrapped in quotes and followed by .ToString.
                yield return new AutoCompleteOptionWrapper
                {
                    Label = name,
                    IconBrushUri = SpecialKeysIconMapper.GetDefaultIcon(),
                    Expression = "\"" + MakeSpecial(name) + "\".ToString",
                    ExpressionType = typeof(string),
                    AppendExpression = append
                };
            }
        }

        internal static string MakeSpecial(string name)
        {
            return name.ToLowerInvariant().ToSpecialKey();
        }

        public override bool IsTypeSupported(Type autocompleteType)
        {
            return autocompleteType == typeof(AutoCompleteService);
        }

        /// <summary>
        /// No expression tool is offered, so OpenExpressionTool is not expected to be called, and
        /// it throws if it is.
        /// </summary>
        public override bool HasExpressionToolForType(Type autocompleteType)
        {
            return false;
        }

        public override ExternalExpressionTool OpenExpressionTool(Type autocompleteType, Dictionary<string, object> context, Type targetType)
        {
            throw new NotSupportedException();
        }
    }
}
