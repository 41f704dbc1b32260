/*
 * Contract building a Pattern from a string or an XML element, for a framework info type.
 */
using System;
using System.Xml.Linq;

namespace UiPath.Semantic.Activities.Shared.Patterns.Contracts
{
    internal interface IPatternFactory
    {
        Pattern From(string data, Type frameworkInfoType);

        Pattern From(XElement xml, Type frameworkInfoType);
    }
}
