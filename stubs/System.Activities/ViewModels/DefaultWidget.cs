// Stand-in for System.Activities.ViewModels.DefaultWidget of the design host: a widget named by
// its type.
namespace System.Activities.ViewModels;

public class DefaultWidget : Widget
{
}
