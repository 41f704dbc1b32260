// Stand-in for System.Activities.DesignViewModels.DataSourceBuilder<T> of the design host: builds the
// list of items that a property offers, with their ids, labels and descriptions.
using System.Activities.ViewModels.Interfaces;

namespace System.Activities.DesignViewModels;

public class DataSourceBuilder<T> : IDataSourceConfigured<T>, IDataSourceConfig
{
    private Func<T, string> _id = item => item?.ToString();
    private Func<T, string> _label;
    private IReadOnlyList<T> _data = Array.Empty<T>();

    public Func<T, string> Description { get; private set; }

    public Func<T, string> Tooltip { get; private set; }

    public static IDataSourceConfigured<T> WithId(Func<T, string> id) => new DataSourceBuilder<T>().SetId(id);

    internal DataSourceBuilder<T> SetId(Func<T, string> id)
    {
        _id = id;
        return this;
    }

    public IDataSourceConfigured<T> WithLabel(Func<T, string> label)
    {
        _label = label;
        return this;
    }

    public IDataSourceConfigured<T> WithDescription(Func<T, string> description)
    {
        Description = description;
        return this;
    }

    public IDataSourceConfigured<T> WithTooltip(Func<T, string> tooltip)
    {
        Tooltip = tooltip;
        return this;
    }

    public IDataSourceConfigured<T> WithData(IReadOnlyList<T> data)
    {
        _data = data ?? Array.Empty<T>();
        return this;
    }

    public IDataSourceConfig GetCurrentConfig() => this;

    public IDataSource Build() => new DataSource(this, _data.Cast<object>().ToList());

    public string GetId(object item) => item is T value ? _id(value) : null;

    public string GetLabel(object item) => item is T value ? (_label ?? _id)(value) : null;

    private sealed class DataSource : IDataSource
    {
        private readonly IDataSourceConfig _config;

        public DataSource(IDataSourceConfig config, IReadOnlyList<object> items)
        {
            _config = config;
            Items = items;
        }

        public IReadOnlyList<object> Items { get; }

        public string GetId(object item) => _config.GetId(item);

        public string GetLabel(object item) => _config.GetLabel(item);
    }
}
