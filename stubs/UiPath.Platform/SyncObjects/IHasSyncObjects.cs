// Stand-in for UiPath.Platform.SyncObjects.IHasSyncObjects of the platform: an activity whose
// targets can be kept in sync with the object library.
using System.Collections.Generic;

namespace UiPath.Platform.SyncObjects
{
    public interface IHasSyncObjects
    {
        /// <summary>
        /// The names of the library contents the activity's targets can be made from.
        /// </summary>
        IReadOnlyList<string> GetSupportedContent();

        /// <summary>
        /// Whether the activity has a target linked to the library.
        /// </summary>
        bool HasContent();
    }
}
