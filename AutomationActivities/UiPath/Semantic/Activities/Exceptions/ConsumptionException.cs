using System;

namespace UiPath.Semantic.Activities.Exceptions;

/// <summary>
/// Consuming the activity's units failed. The caller gives the message.
/// </summary>
[Serializable]
public class ConsumptionException : SemaException
{
    public ConsumptionException(string message) : base(message) { }
}
