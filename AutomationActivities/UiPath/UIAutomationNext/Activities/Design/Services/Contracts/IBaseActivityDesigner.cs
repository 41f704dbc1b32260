using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

/// <summary>
/// This interface provides scenarios for activity designers
/// </summary>
internal interface IBaseActivityDesigner
{
    /// <summary>
    /// Opens the ProjectLibras depending on whether the cloud is being used or not
    /// After the user has refreshed/added a library service will return the library name and version
    /// Save the activity and updates the filtered packages list with new library added
    /// </summary>
    Task<bool> AddToLibraryAsync();
}
