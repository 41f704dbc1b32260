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

    /// <summary>
    /// Stores the value and tells of the change, unless the field already holds an equal value.
    /// </summary>
    protected bool SetIfChanged<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
        if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value))
        {
            return false;
        }

        field = value;
        NotifyPropertyChanged(propertyName);
        return true;
    }
}
