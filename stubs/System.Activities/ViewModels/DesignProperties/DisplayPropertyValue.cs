// Stand-in for System.Activities.ViewModels.DesignProperties.DisplayPropertyValue of the design host: a value
// of an activity property as the host passes it to a view model.
namespace System.Activities.ViewModels.DesignProperties;

public class DisplayPropertyValue
{
    public string Name { get; set; }

    public object Value { get; set; }
}
