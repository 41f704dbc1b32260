// Stand-in for UiPath.Platform.ObjectLibrary.ImageFlags of the platform's object library: what an
// image stored with an object's content shows.
using System;

namespace UiPath.Platform.ObjectLibrary
{
    [Flags]
    public enum ImageFlags
    {
        None = 0,
        Informative = 1,
        Screenshot = 2,
    }
}
