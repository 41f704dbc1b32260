using UiPath.Platform.ObjectLibrary;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder;

internal class ObjectContent
{
    /// <summary>
    /// Each constructor sets either Screen or Target, and the other stays null.
    /// </summary>
    public ObjectContent(LibraryObject libraryObject, ITargetApp screen)
    {
        LibraryObject = libraryObject;
        Screen = screen;
    }

    public ObjectContent(LibraryObject libraryObject, ITargetAnchorable target)
    {
        LibraryObject = libraryObject;
        Target = target;
    }

    public LibraryObject LibraryObject { get; set; }

    public ITargetApp Screen { get; set; }

    public ITargetAnchorable Target { get; set; }
}
