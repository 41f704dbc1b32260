/*
 * Looks up variable values by name in an activity context's properties, reading those properties
 * once, on the first lookup, and reusing that same dictionary for every later lookup.
 */
using System;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services
{
    internal class ActivityContextVariableResolver : IVariablesResolver
    {
        private readonly Lazy<IReadOnlyDictionary<string, object>> _lazyCache;

        public ActivityContextVariableResolver(IActivityContextWrapper context)
        {
            _lazyCache = new Lazy<IReadOnlyDictionary<string, object>>(context.GetProperties);
        }

        public bool TryGetValue(string variableName, out object value)
        {
            return _lazyCache.Value.TryGetValue(variableName, out value);
        }
    }
}
