using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace UiPath.Shared.Activities.Design.ViewModels;

/// <summary>
/// Base of the shared view models: raises PropertyChanged for the named property.
/// </summary>
public abstract class BaseViewModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
