// Stand-in for the Emgu.CV image library, which no served package brings here: the search cache
// and image search request files import its namespace, and the project calls none of its members.
namespace Emgu.CV
{
    public class Mat
    {
    }
}
