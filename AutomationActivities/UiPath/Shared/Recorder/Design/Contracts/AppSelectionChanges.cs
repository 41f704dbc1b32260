using System.Collections;
using System.Collections.Generic;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    /// <summary>
    /// The applications that a descriptor added to the selection, given like a collection
    /// (new AppSelectionChanges { application }), and the ones it updated.
    /// </summary>
    internal class AppSelectionChanges : IAppSelectionChanges, IEnumerable<IDescriptorElement>
    {
        private readonly List<IDescriptorElement> _added = new List<IDescriptorElement>();
        private readonly List<IDescriptorElement> _updated = new List<IDescriptorElement>();

        /// <summary>Changes that ask for the selection to close.</summary>
        public static AppSelectionChanges ForceClose => new AppSelectionChanges { IsForceCloseRequested = true };

        public bool IsForceCloseRequested { get; set; }

        public IEnumerable<IDescriptorElement> Added => _added;

        public IEnumerable<IDescriptorElement> Updated => _updated;

        public void Add(IDescriptorElement application)
        {
            _added.Add(application);
        }

        public void Update(IDescriptorElement application)
        {
            _updated.Add(application);
        }

        public IEnumerator<IDescriptorElement> GetEnumerator() => _added.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
