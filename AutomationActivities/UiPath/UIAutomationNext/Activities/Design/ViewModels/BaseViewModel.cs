using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels;

/// <summary>
/// Base of the designer view models: raises PropertyChanged, and runs OnDispose once on Dispose.
/// </summary>
internal abstract class BaseViewModel : INotifyPropertyChanged, IDisposable
{
    private bool _disposed;

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Stores the value and raises PropertyChanged, only when it differs from the field.
    /// </summary>
    protected bool SetIfChanged<T>(T value, ref T field, [CallerMemberName] string propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value))
            return false;
        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    public void Dispose()
    {
        if (_disposed)
            return;
        _disposed = true;
        OnDispose();
    }

    protected virtual void OnDispose()
    {
    }
}
