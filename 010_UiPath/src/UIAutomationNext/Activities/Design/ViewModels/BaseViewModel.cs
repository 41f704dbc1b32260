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
