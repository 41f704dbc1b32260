/*
 * Marker attribute for classes only, carrying no data or behavior.
 */
using System;

namespace UiPath.UIAutomationNext.Activities.Attributes;

[AttributeUsage(AttributeTargets.Class)]
internal class A4RConfigAttribute : Attribute
{ }
