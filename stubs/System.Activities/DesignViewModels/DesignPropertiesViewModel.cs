// Stand-in for System.Activities.DesignViewModels.DesignPropertiesViewModel of the design host: the
// base of an activity's properties view model. It keeps the rules and runs a rule when a property
// it depends on changes.
using System.Activities.Presentation.Model;
using System.Activities.ViewModels.DesignProperties;
using System.ComponentModel;
using System.Reflection;

namespace System.Activities.DesignViewModels;

public abstract class DesignPropertiesViewModel : IDesignerPropertiesViewModel, INotifyPropertyChanged, IDisposable
{
    private readonly Dictionary<string, (Func<Task> Run, bool RunOnInit)> _rules = new();

    protected DesignPropertiesViewModel(IDesignServices services)
    {
        Services = services;
    }

    public IDesignServices Services { get; }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>The activity that the view model shows; the host sets it before initialization.</summary>
    public ModelItem ModelItem { get; set; }

    public IViewModelDispatcher Dispatcher { get; set; } = new ImmediateDispatcher();

    public DesignProperty<string> DisplayName { get; } = new();

    public ViewModelOptions Options { get; private set; }

    public virtual async ValueTask InitializeAsync(IEnumerable<DisplayPropertyValue> activityProperties = null)
    {
        Options = CreateOptions();
        await InitializeModelAsync();
        await InitializeRulesAsync();
    }

    protected virtual ViewModelOptions CreateOptions() => new();

    protected virtual ValueTask InitializeModelAsync() => default;

    /// <summary>Runs the rules that were registered to run on initialization.</summary>
    protected virtual async ValueTask InitializeRulesAsync()
    {
        foreach (var rule in _rules.Values.Where(r => r.RunOnInit).ToList())
            await rule.Run();
    }

    protected void Rule(string ruleName, Func<Task> rule, bool runOnInit = true) => _rules[ruleName] = (rule, runOnInit);

    protected void Rule(string ruleName, Action rule, bool runOnInit = true) => Rule(ruleName, () => { rule(); return Task.CompletedTask; }, runOnInit);

    /// <summary>Runs the named rule each time the property of the source changes.</summary>
    protected void RegisterDependency(object source, string propertyName, string ruleName)
    {
        if (source is not INotifyPropertyChanged notifier)
            return;
        notifier.PropertyChanged += async (_, e) =>
        {
            if (e.PropertyName == propertyName && _rules.TryGetValue(ruleName, out var rule))
                await rule.Run();
        };
    }

    /// <summary>Turns the values typed for a property into its value, through its converter.</summary>
    public virtual ValueTask<object> TryConvertPropertyValueAsync(string propertyName, params string[] values)
    {
        var property = GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)?.GetValue(this) as DesignProperty;
        var text = values?.FirstOrDefault();
        var value = property?.Converter is { } converter && text != null && converter.CanConvertFrom(typeof(string))
            ? converter.ConvertFrom(text)
            : text;
        return new ValueTask<object>(value);
    }

    /// <summary>Writes the value of a design property into the activity's property of the same name.</summary>
    protected void StorePropertyChange(DesignProperty property)
    {
        var name = GetType().GetProperties()
            .FirstOrDefault(p => typeof(DesignProperty).IsAssignableFrom(p.PropertyType) && p.GetIndexParameters().Length == 0 && ReferenceEquals(p.GetValue(this), property))?.Name;
        if (name != null)
            ModelItem?.Properties[name]?.SetValue(property.Value);
    }

    protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    /// <summary>The host disposes the view model when its designer closes.</summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
    }

    private sealed class ImmediateDispatcher : IViewModelDispatcher
    {
        public void Invoke(Action mutation) => mutation();
    }
}
