/*
 * Marks a designer class with one SAP UI framework its target accepts; the attribute repeats for
 * several and is read when a target is indicated.
 */
using System;

namespace UiPath.Core.Activities.Design.Designers.SAP
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    internal class SapSupportedFrameworkAttribute : Attribute
    {
        public SapSupportedFramework SapSupportedUi { get; }

        public SapSupportedFrameworkAttribute(SapSupportedFramework sapSupportedUi)
        {
            SapSupportedUi = sapSupportedUi;
        }
    }
}
