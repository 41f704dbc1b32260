/*
 * A name and type pair. The parameterless constructor leaves both null for the setters to fill.
 */
using System;

namespace UiPath.UIAutomationNext.Activities.Models
{
    public class VariableMetadata
    {
        public VariableMetadata()
        {}

        public VariableMetadata(string name, Type type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; set; }
        public Type Type { get; set; }
    }
}
