// Stand-in for the native automation driver's image object (the driver's COM server is not here):
// a picture, as the file content in base 64 that it was made from.
namespace UiPath
{
    public class StandInUiImage : UiImage
    {
        public StandInUiImage(string base64)
        {
            Base64 = base64;
        }

        public string Base64 { get; }
    }
}
