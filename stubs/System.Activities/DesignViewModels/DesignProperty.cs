// Stand-in for System.Activities.DesignViewModels.DesignProperty of the design host: one property
// shown in the activity's properties panel, and the settings the host reads to show it.
using System.Activities.ViewModels;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace System.Activities.DesignViewModels;

public class DesignProperty : INotifyPropertyChanged
{
    private readonly Dictionary<Type, object> _services = new();
    private readonly List<MenuAction> _menuActions = new();
    private object _value;
    private bool _isVisible = true;

    public event PropertyChangedEventHandler PropertyChanged;

    public object Value
    {
        get => _value;
        set
        {
            if (!AlwaysRaiseNotifyPropertyChanged && Equals(_value, value))
                return;
            _value = value;
            OnPropertyChanged();
        }
    }

    public bool HasValue => _value != null;

    public bool IsVisible
    {
        get => _isVisible;
        set
        {
            if (_isVisible == value)
                return;
            _isVisible = value;
            OnPropertyChanged();
        }
    }

    public bool IsPrincipal { get; set; }

    public bool IsRequired { get; set; }

    public bool IsReadOnly { get; set; }

    public string Category { get; set; }

    public string DisplayName { get; set; }

    public string Tooltip { get; set; }

    public string Placeholder { get; set; }

    public string RowName { get; set; }

    public int OrderIndex { get; set; }

    public int ColumnOrder { get; set; }

    public Widget Widget { get; set; }

    public TypeConverter Converter { get; set; }

    public System.Activities.ViewModels.Interfaces.IDataSource DataSource { get; set; }

    public bool SupportsDynamicDataSourceQuery { get; set; }

    public bool AlwaysRaiseNotifyPropertyChanged { get; set; }

    public IReadOnlyList<MenuAction> MenuActions => _menuActions;

    public void AddMenuAction(MenuAction action) => _menuActions.Add(action);

    public void ClearMenuActions() => _menuActions.Clear();

    public void RegisterService<T>(T service) where T : class => _services[typeof(T)] = service;

    public T GetService<T>() where T : class => _services.TryGetValue(typeof(T), out var service) ? (T)service : null;

    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
