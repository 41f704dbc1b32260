namespace UiPath.Shared.Activities.Services
{
    /// <summary>
    /// The expression language of a project; the numbers are those the design host reports.
    /// </summary>
    public enum Language
    {
        VB = 0,
        CSharp = 1,
        CS = CSharp,
    }
}
