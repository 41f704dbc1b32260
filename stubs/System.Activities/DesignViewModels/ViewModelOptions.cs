// Stand-in for System.Activities.DesignViewModels.ViewModelOptions of the design host: how the host
// treats a view model.
namespace System.Activities.DesignViewModels;

public class ViewModelOptions
{
    /// <summary>The view model is rebuilt when the scope around its activity changes.</summary>
    public bool IsScopeDependent { get; set; }
}
