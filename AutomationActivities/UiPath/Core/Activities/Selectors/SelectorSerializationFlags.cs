using System;

namespace UiPath.Core.Activities.Selectors
{
    /// <summary>
    /// What a selector keeps when written as text: without IncludePlaceholders an attribute whose
    /// value names a placeholder ({{name}}) is left out, without IncludeDefaultValues an attribute
    /// with an empty value is left out. Inactive attributes are never written.
    /// </summary>
    [Flags]
    public enum SelectorSerializationFlags
    {
        None = 0,
        IncludePlaceholders = 1,
        IncludeDefaultValues = 2,
    }
}
