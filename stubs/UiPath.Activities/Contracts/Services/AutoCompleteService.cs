// Stand-in for UiPath.Activities.Contracts.Services.AutoCompleteService of the design host: a
// package's source of autocomplete entries and expression tools for the host's editors.
using System;
using System.Collections.Generic;

namespace UiPath.Activities.Contracts.Services
{
    public abstract class AutoCompleteService
    {
        public abstract IEnumerable<AutoCompleteOption> GetOptions(Type autocompleteType, Dictionary<string, object> context, Type targetType, string memberName, params object[] memberNameArguments);

        public abstract bool IsTypeSupported(Type autocompleteType);

        public abstract bool HasExpressionToolForType(Type autocompleteType);

        public abstract ExternalExpressionTool OpenExpressionTool(Type autocompleteType, Dictionary<string, object> context, Type targetType);
    }
}
