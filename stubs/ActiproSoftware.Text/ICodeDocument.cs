// Stand-in for ActiproSoftware.Text.ICodeDocument of the third-party syntax editor: a document that an editor shows.
namespace ActiproSoftware.Text
{
    public interface ICodeDocument
    {
    }
}
