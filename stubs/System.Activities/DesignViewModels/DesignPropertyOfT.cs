// Stand-in for System.Activities.DesignViewModels.DesignProperty<T> of the design host: a
// properties-panel property with a typed value.
namespace System.Activities.DesignViewModels;

public class DesignProperty<T> : DesignProperty
{
    public new T Value
    {
        get => base.Value is T value ? value : default;
        set => base.Value = value;
    }
}
