// Stand-in for ActiproSoftware.Text.Tagging.ITag of the third-party syntax editor: data that a range of text carries.
namespace ActiproSoftware.Text.Tagging
{
    public interface ITag
    {
    }
}
