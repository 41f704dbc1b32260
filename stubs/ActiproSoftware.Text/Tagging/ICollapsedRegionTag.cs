// Stand-in for ActiproSoftware.Text.Tagging.ICollapsedRegionTag of the third-party syntax editor: a tag whose range the editor shows collapsed.
namespace ActiproSoftware.Text.Tagging
{
    public interface ICollapsedRegionTag : ITag
    {
    }
}
