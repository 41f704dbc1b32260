namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    /// <summary>
    /// The design host's element explorer, as the classic activities reach it through Setup.
    /// </summary>
    public interface IUiExplorerService
    {
    }
}
