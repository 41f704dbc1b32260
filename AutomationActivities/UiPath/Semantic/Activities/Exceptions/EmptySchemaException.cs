using System;

namespace UiPath.Semantic.Activities.Exceptions;

/// <summary>
/// The source or destination schema holds no fields to transfer.
/// </summary>
[Serializable]
public class EmptySchemaException : SemaException
{
    public EmptySchemaException(string message, bool isSource) : base(message)
    {
        IsSource = isSource;
    }

    public bool IsSource { get; }
}
