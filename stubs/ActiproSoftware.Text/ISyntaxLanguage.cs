// Stand-in for ActiproSoftware.Text.ISyntaxLanguage of the third-party syntax editor: a language of an editor and the services it offers its documents and views.
namespace ActiproSoftware.Text
{
    public interface ISyntaxLanguage
    {
        void RegisterService<T>(T service) where T : class;

        void UnregisterService<T>() where T : class;
    }
}
