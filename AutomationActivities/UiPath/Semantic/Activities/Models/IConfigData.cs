/*
 * Configuration data that holds a settable list of entries.
 */
namespace UiPath.Semantic.Activities.Models;

internal interface IConfigData
{
    List<IConfigDataEntry> Entries { get; set; }
}
