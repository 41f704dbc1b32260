/*
 * Holds one selector being edited in the designer, with an optional parent selector that supplies
 * context. Attributes are indexed by value, so a row edit through ChangeValues or ChangeActive
 * updates every attribute that shares that value. Each setter of Selector raises
 * OnSelectorChanged, which also clears the cached selector string and attribute index so both are
 * rebuilt on next read. Validation and highlighting run on the full selector from GetFullSelector,
 * and results arrive through OnSelectorValidated. Dispose stops the validation timer and any
 * active highlight.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Core.Activities.Selectors;

namespace UiPath.Core.Activities.Design
{
    public class EditingModel : IDisposable
    {
        /// <summary>
        /// Maps an attribute value to all attributes across the selector's tags that hold that
        /// value; null until first read through Attributes.
        /// </summary>
        private Dictionary<string, List<SelectorAttribute>> _attributes;
        private Dictionary<string, List<SelectorAttribute>> _parentAttributes;
        private Dictionary<string, List<SelectorAttribute>> Attributes => _attributes ?? (_attributes = BuildAttributesIndex(this.Selector));
        private Dictionary<string, List<SelectorAttribute>> ParentAttributes => _parentAttributes ?? (_parentAttributes = BuildAttributesIndex(this.ParentSelector));

        /// <summary>
        /// Groups non-excluded attributes from every tag by their value string. For example, a tag
        /// with title='Save' and a tag with text='Save' become one entry "Save" holding both
        /// attributes. A null selector yields an empty index.
        /// </summary>
        private Dictionary<string, List<SelectorAttribute>> BuildAttributesIndex(Selector selector)
        {
            if (selector == null)
            {
                return new Dictionary<string, List<SelectorAttribute>>(0);
            }

            var attrs = from tag in selector.GetTags()
                        from x in tag.GetAttributes()
                        where !s_excludedAttributes.Contains(x.GetName())
                        select x;

            return (from x in attrs group x by x.GetValue().ToString()).ToDictionary(x => x.Key, x => x.ToList());
        }

        private string _selectorString;
        private bool _isSelectorStringComputed = false;

        /// <summary>
        /// Serializes with placeholders and default values, and caches the result until
        /// RaiseSelectorChanged clears the flag.
        /// </summary>
        public string SelectorString
        {
            get
            {
                if (!_isSelectorStringComputed)
                {
                    _selectorString = this.Selector.ToString(SelectorSerializationFlags.IncludePlaceholders | SelectorSerializationFlags.IncludeDefaultValues);
                    _isSelectorStringComputed = true;
                }
                return _selectorString;
            }
        }

        private bool _suppressSetterEvent = false;

        private Selector _selector;

        public Selector Selector
        {
            // Unless _suppressSetterEvent is set, assigning raises a change with both flags, which
            // clears the cached string and attribute index.
            get => _selector; private set
            {
                _selector = value;
                if (!_suppressSetterEvent) RaiseSelectorChanged(true, true);
            }
        }

        /// <summary>
        /// True only when a parent exists and either the parent is a remote desktop top level or
        /// the edited selector is not itself top level. A null Selector with a non-remote parent
        /// gives false.
        /// </summary>
        public bool HasParentSelector { get
            {
                if (this.ParentSelector != null)
                {
                    if (this.ParentSelector.IsRemoteDesktopTopLevel())
                        return true;
                    if (this.Selector?.IsTopLevel() == false)
                        return true;
                }

                return false;
            } 
        }

        private HierarchyElement[] _hierarchy;

        public HierarchyElement[] Hierarchy
        {
            // Setting raises OnSelectorValidated: valid when the array is non-null, highlightable
            // when its last element exists and reports highlightable. An empty array is valid but
            // not highlightable.
            get => _hierarchy; set
            {
                _hierarchy = value;
                bool found = (value != null);
                bool highlightable = found && value.Length > 0 && value.Last().Element != null && value.Last().Element.IsHighlightable();

                RaiseSelectorValidated(found, highlightable, null);
            }
        }

        public bool HasHierarchy => _hierarchy != null;

        public bool IsAttachedToLive => HasHierarchy;

        public bool IsEditingTopLevelSelector => !HasParentSelector;

        /// <summary>
        /// Determines whether the selector being edited is within a bigger context and cannot be validated by itself, or if it can be
        /// </summary>
        public bool IsEditingRelativeSelector => !IsEditingTopLevelSelector;

        internal event SelectorPropertyChanged OnSelectorChanged;

        public event SelectorAttributeRemoved OnAttributeRemoved;

        public event SelectorValidated OnSelectorValidated;

        internal Rectangle? ElementPosition { get; private set; }

        public Selector ParentSelector { get; private set; }

        /// <summary>
        /// Attribute names left out of the value index, so they never appear as editable rows.
        /// </summary>
        private static HashSet<string> s_excludedAttributes = new HashSet<string> { "idx", "role", "up", "tag" };
        public EditingModel() : this(new Selector(), null, null)
        {
        }

        public EditingModel(string strSelector, string parentSelector, IPlaceholderResolver placeholderResolver) : this(new Selector(strSelector), parentSelector == null ? null : new Selector(parentSelector), placeholderResolver)
        {
        }

        /// <summary>
        /// The timer gets GetFullSelector as its selector source and reports results through
        /// RaiseSelectorValidated.
        /// </summary>
        public EditingModel(Selector sel, Selector parentSelector, IPlaceholderResolver placeholderResolver)
        {
            Selector = sel;
            ParentSelector = parentSelector;
            this._validationTimer = new SelectorValidationTimer(GetFullSelector, (valid, highlightable, notDefined) => RaiseSelectorValidated(valid, highlightable, notDefined), _ => new UiElement(), placeholderResolver);
        }

        /// <summary>
        /// Each cache is cleared only when its matching change flag and reset flag are both true,
        /// so a string-only change keeps the attribute index.
        /// </summary>
        private void RaiseSelectorChanged(bool stringChanged = false, bool valuesChanged = false, bool resetIsSelectorTextComputed = true, bool resetAreAttributesComputed = true)
        {
            if (stringChanged && resetIsSelectorTextComputed) _isSelectorStringComputed = false;
            if (valuesChanged && resetAreAttributesComputed) _attributes = null;

            OnSelectorChanged?.Invoke(this, new SelectorChangeInfo(stringChanged, valuesChanged));
        }

        private void RaiseAttributeRemoved(string name)
        {
            OnAttributeRemoved?.Invoke(this, name);
        }

        public void RaiseSelectorValidated(bool isValid, bool isHighlightable, IReadOnlyCollection<string> notDefinedVariables)
        {
            OnSelectorValidated?.Invoke(this, isValid, isHighlightable, notDefinedVariables);
        }

        /// <summary>
        /// Saves and restores the suppression flag around the assignment. While suppressed,
        /// RaiseSelectorChanged does not run, so the caches it clears are also kept.
        /// </summary>
        public void SetSelector(string strSelector, bool suppressSetterEvent = false)
        {
            bool was = _suppressSetterEvent;
            _suppressSetterEvent = suppressSetterEvent;
            Selector = new Selector(strSelector);
            _suppressSetterEvent = was;
        }

        public void SetSelector(Selector newSelector)
        {
            // Stores a clone rather than the passed instance.
            Selector = newSelector.Clone();
        }

        public void RefreshAttributes()
        {
            // Clearing the field makes the next read of Attributes rebuild the index from the
            // current Selector.
            _attributes = null;
            BuildAttributesIndex(Selector);
        }

        public SelectorAttr[] GetAttributes()
        {
            return GetAttributes(Attributes);
        }

        /// <summary>
        /// Each value group becomes one row. It is selected if any attribute in the group is
        /// active, and changeable if any can change. A null list gives not selected but changeable.
        /// </summary>
        private SelectorAttr[] GetAttributes(Dictionary<string, List<SelectorAttribute>> attributes, bool isParent = false)
        {
            if (attributes == null)
            {
                return new SelectorAttr[0];
            }
            return attributes.Select(
                a =>
                {
                    var key = a.Key;
                    var attrNames = a.Value?.Select(attr => attr.GetName()).ToList();
                    var isSelected = a.Value?.Any(attr => attr.IsActive()) ?? false;
                    var canChangeSelected = a.Value?.Any(attr => attr.CanChangeActive()) ?? true;
                    return new SelectorAttr(key, attrNames, isSelected, canChangeSelected, isParent);
                }).ToArray();
        }

        public SelectorAttr[] GetParentAttributes()
        {
            return GetAttributes(ParentAttributes, true);
        }

        /// <summary>
        /// Ignores a null old value, an unchanged value, or a value not in the index.
        /// </summary>
        public void ChangeValues(string oldVal, string newVal)
        {
            if (oldVal == null || oldVal == newVal) return;
            if (!Attributes.ContainsKey(oldVal)) return;

            var attrs = Attributes[oldVal];

            foreach (var attr in attrs)
            {
                attr.SetValue(newVal);
            }

            // When the new value already has a group, the moved attributes are merged into it. For
            // example, changing "Save" to "OK" while "OK" exists leaves one "OK" group and reports
            // "Save" as removed.
            var containsNewVal = _attributes.ContainsKey(newVal);

            Attributes[newVal] = containsNewVal ? Attributes[newVal].Concat(attrs).ToList() : attrs;

            Attributes.Remove(oldVal);

            // Only the string flag is raised, because the index was already updated in place above
            // and must not be discarded.
            RaiseSelectorChanged(true, false);
            if (containsNewVal) RaiseAttributeRemoved(oldVal);
        }

        private SelectorValidationTimer _validationTimer;
        public void Validate() => _validationTimer.Validate(false);
        public void StopValidation() => _validationTimer.Stop();
        public void StartValidation() => _validationTimer.Start();

        public void ChangeActive(string value, bool isActive)
        {
            // The indexer throws if the value has no group in the index.
            var attrs = Attributes[value];
            foreach (var attr in attrs)
            {
                attr.SetActive(isActive);
            }
            RaiseSelectorChanged(true, false);
        }

        public bool RepairElement(UiElement elem)
        {
            // The clone is marked non-top-level so it can be appended under a parent. Top-level
            // editing starts from an empty parent, otherwise from the element's top parent
            // selector.
            var selClone = this.Selector.Clone().SetIsTopLevel(false);
            var parentSelector = this.IsEditingTopLevelSelector ? new Selector() : elem.TopParent(false).Selector;
            parentSelector.Concat(selClone);

            var repairer = new ProbabilisticSelectorRepair();
            var res =
                repairer.TryRepairSelector(
                    null,
                    elem,
                    parentSelector.GetTags(),
                    out var hierarchy);

            // On success the hierarchy is set first, raising validation, and then the repaired
            // clone replaces Selector, raising a change.
            if (res)
            {
                Hierarchy = hierarchy;
                Selector = selClone;
            }

            return res;
        }

        public void SetElement(UiElement elem)
        {
            var newPos = elem?.GetPosition();
            ElementPosition = newPos?.Rectangle;

            // With a parent, the element's selector is made relative to it. A null partial result
            // falls back to the element's full selector.
            var newSel = (ParentSelector != null ? elem.ComputePartialSelector(ParentSelector) : elem.Selector);

            Selector = newSel ?? elem.Selector;
        }

        private Selector GetFullSelector()
        {
            if (Selector == null) return null;
            // A top-level selector stands alone unless the parent is a remote desktop top level.
            // Otherwise, parent and selector are joined from clones.
            if ((ParentSelector?.IsRemoteDesktopTopLevel() != true) && Selector.IsTopLevel()) return Selector;
            if (!HasParentSelector) return Selector;
            return ParentSelector.Clone().Concat(Selector.Clone());
        }

        private UiElement _currentHighlight;

        public Task<bool> StartHighlight(bool bringToForeground = false)
        {
            // The full selector is computed on the calling thread before the background task
            // starts.
            var sel = GetFullSelector();

            return Task<bool>.Run(() =>
            {
                // Any previous highlight is cleared before a new element is resolved.
                StopHighlight();

                UiElement res = new UiElement();
                try
                {
                    bool valid = _validationTimer.ValidateSelector(sel, res, out var notDefinedVariables);
                    if (!valid) return false;
                    if (bringToForeground)
                    {
                        res.BringToForeground();
                    }
                    res.StartHighlight(Color.Red);
                    _currentHighlight = res;
                    return true;
                }
                catch
                {
                    // The element is disposed only on an exception, and the exception is then
                    // rethrown.
                    res?.Dispose();
                    throw;
                }
            });
        }

        public void StopHighlight()
        {
            _currentHighlight?.StopHighlight();
            _currentHighlight?.Dispose();
            _currentHighlight = null;
        }

        public void Dispose()
        {
            _validationTimer?.Dispose();
            _validationTimer = null;

            StopHighlight();
        }

        /// <summary>
        /// Carries which parts of the selector changed to OnSelectorChanged handlers.
        /// </summary>
        internal class SelectorChangeInfo
        {
            public bool StringChanged { get; private set; }
            public bool ValuesChanged { get; private set; }

            internal SelectorChangeInfo(bool stringChanged = false, bool valuesChanged = false)
            {
                this.StringChanged = stringChanged;
                this.ValuesChanged = valuesChanged;
            }
        }

        public delegate void SelectorAttributeRemoved(EditingModel em, string name);

        internal delegate void SelectorPropertyChanged(EditingModel em, SelectorChangeInfo info);

        public delegate void SelectorValidated(EditingModel em, bool isValid, bool isHighlightable, IReadOnlyCollection<string> notDefinedVariables);
    }
}
