using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Models.ExtractData;

/// <summary>
/// A column of the extracted table: the name the extraction metadata gives it, the name the user
/// gives it in the output table, and whether the user deleted it.
/// </summary>
internal class DataColumn : DataEntry
{
    public string ReferenceName { get; set; }

    public string Name { get; set; }

    public bool IsDeleted { get; set; }

    /// <summary>
    /// Set by <see cref="IsValid"/>; null while the column is valid.
    /// </summary>
    public string ValidationErrorMessage { get; private set; }

    /// <summary>
    /// A column kept in the output needs a name.
    /// </summary>
    public bool IsValid()
    {
        ValidationErrorMessage = !IsDeleted && string.IsNullOrWhiteSpace(Name)
            ? string.Format(UiPath_UIAutomationNext.ColumnNameError, ReferenceName)
            : null;
        return ValidationErrorMessage == null;
    }

    /// <summary>
    /// True when the output column differs from the extracted one: deleted or renamed.
    /// </summary>
    public bool IsChanged() => IsDeleted || (!string.IsNullOrWhiteSpace(Name) && Name != ReferenceName);
}
