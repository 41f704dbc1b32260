/*
 * Tags a class with a string identifier, which is given to the constructor and read back through
 * Id; only classes can carry it.
 */
using System;
#nullable enable
namespace UiPath.Semantic.Activities.Execution.Engine.Contracts
{
    [AttributeUsage(AttributeTargets.Class)]
    internal class ExecutionStrategyAttribute : Attribute
    {
        public ExecutionStrategyAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }
}
