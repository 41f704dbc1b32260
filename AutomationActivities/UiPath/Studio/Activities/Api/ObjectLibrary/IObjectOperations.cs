using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ObjectLibrary
{
    [FeatureRequirement(FeaturesSupport.ObjectRepositoryV1)]
    public interface IObjectOperations
    {
        /// <summary>
        /// Shows the create object window
        /// </summary>
        Task<IObjectCreateCriteria> ShowCreateWindow(Action<IObjectCreateCriteria> criteriaSetter);

        /// <summary>
        /// Registers a callback to be notified when the object sources change
        /// </summary>
        void InvokeOnSourcesChanged(Action<ISourcesChangedArgs> handler);

        /// <summary>
        /// This registers a handler that runs when an object drag starts.
        /// </summary>
        void InvokeOnBeginDrag(Action<IObjectDragArgs> handler);

        /// <summary>
        /// This registers a handler that runs when a drag ends. It has no args, so the handler
        /// cannot see which object was dragged.
        /// </summary>
        void InvokeOnEndDrag(Action handler);

        /// <summary>
        /// Notifies the registered content accesses that the specified object reference was modified
        /// </summary>
        void NotifyObjectChanged(string sourceId, string objectReference);

        /// <summary>
        /// This exists only from ObjectRepositoryV2. Unlike NotifyObjectChanged, it takes no
        /// sourceId.
        /// </summary>
        [FeatureRequirement(FeaturesSupport.ObjectRepositoryV2)]
        void NotifyObjectContentChanged(string objectReference);

        /// <summary>
        /// Occupies the content access for editing for destroying the objects at the specified object references
        /// </summary>
        IDisposable BeginEdit(string sourceId, IReadOnlyList<string> objectReferences);

        /// <summary>
        /// Occupies the content access for editing for destroying the objects at the specified object references
        /// </summary>
        Task<IDisposable> BeginEditAsync(string sourceId, IReadOnlyList<string> objectReferences);

        /// <summary>
        /// Focuses the object at the specified source in the library
        /// </summary>
        void Focus(string sourceId, string objectReference);

        /// <summary>
        /// Shows the reuse object dialog.
        /// </summary>
        /// <param name="objectReference">The object reference.</param>
        /// <param name="addingToLibrary">The adding to library indicator.</param>
        /// <returns>True if user chose to reuse an object, False if user added a new object, null is the dialog was cancelled.</returns>
        Task<bool?> ShowReuseObjectDialog(string objectReference, bool addingToLibrary);

        /// <summary>
        /// Shows the edit linked object dialog.
        /// </summary>
        /// <param name="objectReference">The object reference.</param>
        /// <param name="isReindicating">If true, the dialog will display the reindicate buttons.</param>
        Task<bool?> ShowEditLinkedObjectDialog(string objectReference, bool isReindicating);
    }
}
