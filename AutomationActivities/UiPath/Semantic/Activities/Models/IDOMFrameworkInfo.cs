namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Framework-specific data of a DOM element, one record per framework (Workday, NetSuite, Coupa,
/// SAP); strategies cast it to the one they know.
/// </summary>
internal interface IDOMFrameworkInfo
{
}
