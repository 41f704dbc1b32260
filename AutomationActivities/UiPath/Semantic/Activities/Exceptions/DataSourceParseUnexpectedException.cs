using System;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Semantic.Activities.Exceptions;

/// <summary>
/// Reading the data source as a schema failed with an unexpected error, kept as the inner exception.
/// </summary>
[Serializable]
public class DataSourceParseUnexpectedException : SemaException
{
    public DataSourceParseUnexpectedException(Exception innerException)
        : base(UiPath_UIAutomationNext.UnableToLoadSchema, innerException) { }
}
