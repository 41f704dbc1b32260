using System.Collections.Generic;
using System.Linq;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    /// <summary>
    /// What a descriptor changed in the selection: elements added, removed or updated, and custom
    /// elements to show beside them. An element added and then removed cancels out.
    /// </summary>
    internal class SelectionChanges : ISelectionChanges
    {
        private readonly List<IElementInfo> _added = new List<IElementInfo>();
        private readonly List<IElementInfo> _removed = new List<IElementInfo>();
        private readonly List<IElementInfo> _updated = new List<IElementInfo>();
        private readonly List<ICustomElementInfo> _customElements = new List<ICustomElementInfo>();

        /// <summary>Changes that ask for the selection to close.</summary>
        public static SelectionChanges ForceClose => new SelectionChanges { IsForceCloseRequested = true };

        public bool IsForceCloseRequested { get; set; }

        public IReadOnlyCollection<IElementInfo> Added => _added;

        public IReadOnlyCollection<IElementInfo> Removed => _removed;

        public IReadOnlyCollection<IElementInfo> Updated => _updated;

        public IReadOnlyCollection<ICustomElementInfo> CustomElements => _customElements;

        public ISelectionCustomData CustomData { get; set; }

        public void Add(IElementInfo element)
        {
            _removed.Remove(element);
            if (!_added.Contains(element))
            {
                _added.Add(element);
            }
        }

        public void Remove(IElementInfo element)
        {
            if (!_added.Remove(element) && !_removed.Contains(element))
            {
                _removed.Add(element);
            }

            _updated.Remove(element);
        }

        /// <summary>An element added in these changes stays added, with its new state.</summary>
        public void Update(IElementInfo element)
        {
            if (!_added.Contains(element) && !_updated.Contains(element))
            {
                _updated.Add(element);
            }
        }

        public void AddCustom(IEnumerable<ICustomElementInfo> elements)
        {
            _customElements.AddRange(elements);
        }

        /// <summary>Applies the other changes after these ones.</summary>
        public void Merge(ISelectionChanges other)
        {
            if (other == null)
            {
                return;
            }

            other.Removed.ToList().ForEach(Remove);
            other.Added.ToList().ForEach(Add);
            other.Updated.ToList().ForEach(Update);
            _customElements.AddRange(other.CustomElements);
            CustomData = other.CustomData ?? CustomData;
            IsForceCloseRequested |= other.IsForceCloseRequested;
        }
    }
}
