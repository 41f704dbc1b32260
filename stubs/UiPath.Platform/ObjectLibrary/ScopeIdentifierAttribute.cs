// Stand-in for UiPath.Platform.ObjectLibrary.ScopeIdentifierAttribute of the platform's object
// library: marks the property that holds the identifier of the scope an activity runs in.
using System;

namespace UiPath.Platform.ObjectLibrary
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ScopeIdentifierAttribute : Attribute
    {
    }
}
