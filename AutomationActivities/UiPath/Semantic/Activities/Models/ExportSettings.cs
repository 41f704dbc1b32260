/*
 * Holds an on-off flag and a source folder path for exporting.
 */
namespace UiPath.Semantic.Activities.Models;

internal class ExportSettings
{
    public bool Enabled { get; set; }
    public string SourceFolderPath { get; set; }
}
