using System;

namespace UiPath.Semantic.Activities.Exceptions;

/// <summary>
/// A data source of many rows was given where only one row of fields can be taken.
/// </summary>
[Serializable]
public class MultiRowDataSourceException : SemaException
{
    public MultiRowDataSourceException() : base("The data source holds more than one row; only a single row of fields can be used here.") { }
}
