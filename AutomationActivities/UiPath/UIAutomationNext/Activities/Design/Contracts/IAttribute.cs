/*
 * Pairs a .NET Attribute with a StudioProfile and a PortableFilter value.
 */
using System;
using UiPath.UIAutomationNext.Activities.Design.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface IAttribute
    {
        Attribute Attribute { get; }

        StudioProfile Profile { get; }

        PortableFilter PortableFilter { get; }
    }
}
