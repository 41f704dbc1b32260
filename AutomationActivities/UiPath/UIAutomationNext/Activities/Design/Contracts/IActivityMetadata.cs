/*
 * Describes an activity: its type, its designer and factory types, and the attributes for its
 * properties and for the type itself.
 */
using System;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Activities.Design.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface IActivityMetadata
    {
        Type Activity { get; }

        Type Designer { get; }

        Type Factory { get; }

        IEnumerable<PropertyAttribute> PropertyAttributes { get; }

        IEnumerable<ActivityAttribute> TypeAttributes { get; }
    }
}
