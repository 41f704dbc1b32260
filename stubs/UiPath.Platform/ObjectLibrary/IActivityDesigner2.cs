// Stand-in for the design platform's object library designer contract (UiPath.Platform.ObjectLibrary):
// a designer whose target can be linked to the object library.
using System.Threading.Tasks;

namespace UiPath.Platform.ObjectLibrary
{
    public interface IActivityDesigner2
    {
        Task RefreshLibraryContent();

        Task AddToLibrary();

        Task UnlinkFromLibrary();
    }
}
