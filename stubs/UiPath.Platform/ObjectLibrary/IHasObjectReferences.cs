// Stand-in for UiPath.Platform.ObjectLibrary.IHasObjectReferences of the platform's object library:
// an activity that names the object library entries it uses.
using System.Collections.Generic;

namespace UiPath.Platform.ObjectLibrary
{
    public interface IHasObjectReferences
    {
        /// <summary>
        /// The references of the library entries the activity is linked to.
        /// </summary>
        IReadOnlyList<string> GetObjectReferences();
    }
}
