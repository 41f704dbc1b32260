using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    /// <summary>
    /// A selection context as it will be once the pending changes apply: removed elements are
    /// gone, added ones are in. Null changes leave the context as it is.
    /// </summary>
    internal class SelectionContextWithChanges : ISelectionContext, IEnumerable<IElementInfo>
    {
        private readonly ISelectionContext _context;

        public SelectionContextWithChanges(ISelectionContext context, ISelectionChanges changes)
        {
            _context = context;
            var elements = context.Elements.Where(e => changes?.Removed.Contains(e) != true).ToList();
            elements.AddRange(changes?.Added.Where(e => !elements.Contains(e)) ?? Enumerable.Empty<IElementInfo>());
            Elements = elements;
        }

        public IReadOnlyCollection<IDescriptorElement> Applications => _context.Applications;

        public IReadOnlyCollection<IElementInfo> Elements { get; }

        public IReadOnlyCollection<IIdleElementInfo> IdleElements => _context.IdleElements;

        public SelectionElementTypes EnabledElementTypes => _context.EnabledElementTypes;

        public AnchorMode AnchorMode => _context.AnchorMode;

        public IElementInfo Find(Func<IElementInfo, bool> predicate) => Elements.FirstOrDefault(predicate);

        public IEnumerator<IElementInfo> GetEnumerator() => Elements.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
