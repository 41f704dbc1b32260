// Stand-in for System.Activities.DesignViewModels.DesignInArgument<T> of the design host: a
// properties-panel property that holds an activity's in argument.
namespace System.Activities.DesignViewModels;

public class DesignInArgument<T> : DesignProperty<InArgument<T>>
{
}
