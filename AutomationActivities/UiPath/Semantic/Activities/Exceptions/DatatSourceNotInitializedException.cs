using System;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Semantic.Activities.Exceptions;

/// <summary>
/// The activity has no data source.
/// </summary>
[Serializable]
public class DatatSourceNotInitializedException : SemaException
{
    public DatatSourceNotInitializedException() : base(UiPath_UIAutomationNext.NotInitialized) { }
}
