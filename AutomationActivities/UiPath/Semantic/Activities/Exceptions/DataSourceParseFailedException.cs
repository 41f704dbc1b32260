using System;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Semantic.Activities.Exceptions;

/// <summary>
/// The data source could not be read as a schema.
/// </summary>
[Serializable]
public class DataSourceParseFailedException : SemaException
{
    public DataSourceParseFailedException() : base(UiPath_UIAutomationNext.UnableToLoadSchema) { }
}
