// Stand-in for System.Activities.DesignViewModels.DesignOutArgument<T> of the design host: a
// properties-panel property that holds an activity's out argument.
namespace System.Activities.DesignViewModels;

public class DesignOutArgument<T> : DesignProperty<OutArgument<T>>
{
}
