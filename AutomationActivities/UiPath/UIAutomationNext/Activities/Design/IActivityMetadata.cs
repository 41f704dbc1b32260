/*
 * Describes an activity by its type and its designer and factory types, plus the property and type
 * attributes that go with it.
 */
using System;
using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Activities.Design
{
    internal interface IActivityMetadata
    {
        Type Activity { get; }
        Type Designer { get; }
        Type Factory { get; }
        IEnumerable<PropertyAttribute> PropertyAttributes { get; }
        IEnumerable<Attribute> TypeAttributes { get; }
    }
}
