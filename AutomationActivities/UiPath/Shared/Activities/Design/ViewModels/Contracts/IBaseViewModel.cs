using System.ComponentModel;

namespace UiPath.Shared.Activities.Design.ViewModels.Contracts
{
    /// <summary>
    /// A view model that a view binds to and that tells its changes.
    /// </summary>
    public interface IBaseViewModel : INotifyPropertyChanged
    {
    }
}
