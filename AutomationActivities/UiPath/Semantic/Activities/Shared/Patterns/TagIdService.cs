/*
 * Hands out the 256 tag ids used by TagFlags, keyed by lowercased tag name and shared between
 * pattern tags and DOM tags under one lock. Each name keeps one id while in use, and each id is
 * marked as pattern-only, DOM-only or both. Clearing one side therefore frees only ids the other
 * side does not still hold. When the pool runs dry, new names get InvalidId and IsAvailable turns
 * false, which makes TagFlags checks pass and makes AreEqual fall back to name comparison.
 */
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;


namespace UiPath.Semantic.Activities.Shared.Patterns
{

    internal class TagIdService : ITagIdService
    {
        /// <summary>
        /// Records which side uses a name; it becomes Both once pattern and DOM have each asked for
        /// it.
        /// </summary>
        private enum IdType
        {
            Pattern = 0,
            Dom = 1,
            Both = 2
        }

        private class Id
        {
            public IdType Type;
            public int Value;
        }

        private readonly List<int> _availableIds;
        private readonly Dictionary<string, Id> _idMap;

        private readonly object _lock = new object();

        private bool _isAvailable = true;

        public const int InvalidId = -1;

        public TagIdService()
        {
            _availableIds = new List<int>();
            // The pool holds 0 to 255, and ids are taken from the end, so the first new name gets
            // 255.
            for (int i = 0; i < TagFlags.MaxElements; i++)
            {
                _availableIds.Add(i);
            }

            _idMap = new Dictionary<string, Id>();
        }

        public PatternElementTag GetTagForPattern(string name, string attributeNamespace)
        {
            // Tags outside the vendor namespace are treated as ordinary HTML names and get a
            // pooled id.
            if (attributeNamespace != "http://automation.example/patterns/vendor.xsd")
            {
                return CreateTag(name, IdType.Pattern);
            }

            // Vendor tags must name a PatternElementTagType member (case ignored) and take no pool
            // id.
            var exists = System.Enum.TryParse(name, true, out PatternElementTagType type);

            if (!exists)
            {
                throw new UnsupportedPatternException($"Unknown uipath tag {name}");
            }

            var id = InvalidId;
            return new PatternElementTag(id, name, type);
        }

        public PatternElementTag GetTagForDom(string name)
        {
            return CreateTag(name, IdType.Dom);
        }

        public bool IsAvailable()
        {
            lock (_lock)
            {
                return _isAvailable;
            }
        }

        public void ClearPatterns()
        {
            Clear(IdType.Pattern, IdType.Dom);
        }

        public void ClearDom()
        {
            Clear(IdType.Dom, IdType.Pattern);
        }

        /// <summary>
        /// Without ids, names are compared ignoring case; PatternElementTag has already uppercased
        /// them.
        /// </summary>
        public bool AreEqual(PatternElementTag first, PatternElementTag second)
        {
            if (!IsAvailable())
            {
                return string.Compare(first.Name, second.Name, System.StringComparison.OrdinalIgnoreCase) == 0;
            }

            return first.Id == second.Id;
        }

        /// <summary>
        /// Returns the lowercased name holding that id, or null if none does.
        /// </summary>
        public string GetTagFromFlag(int id)
        {
            lock (_lock)
            {
                return _idMap.Where(kv => kv.Value.Value == id).Select(kv => kv.Key).FirstOrDefault();
            }
        }

        /// <summary>
        /// Frees every id used only by the cleared side. Both entries survive and are relabeled as
        /// belonging to the other side, as are that side's own entries. For example, after
        /// ClearPatterns a name used by both becomes Dom, and a later ClearDom frees it.
        /// </summary>
        private void Clear(IdType type, IdType other)
        {
            lock(_lock)
            {
                foreach (var item in _idMap.Where(kv => kv.Value.Type == type).ToList())
                {
                    _availableIds.Add(item.Value.Value);
                    _idMap.Remove(item.Key);
                }

                foreach (var key in _idMap.Keys)
                {
                    _idMap[key].Type = other;
                }
            }
        }

        private PatternElementTag CreateTag(string name, IdType type)
        {
            return new PatternElementTag(id: GetTagFlag(name, type), name, PatternElementTagType.Html);
        }

        private int GetTagFlag(string tag, IdType type)
        {
            tag = tag.ToLowerInvariant();
            lock (_lock)
            {
                if (_idMap.TryGetValue(tag, out var value))
                {
                    // A name first seen on one side and later on the other becomes Both.
                    if (value.Type != type)
                    {
                        value.Type = IdType.Both;
                    }

                    return value.Value;
                }

                if (_availableIds.Count == 0)
                {
                    // When the pool is exhausted the name is not stored, so a later call retries
                    // once an id has been freed.
                    _isAvailable = false;
                    return InvalidId;
                }

                // Any successful allocation marks ids as usable again.
                _isAvailable = true;
                var n = _availableIds.Last();
                _availableIds.RemoveAt(_availableIds.Count - 1);
                _idMap.Add(tag, new Id
                {
                    Type = type,
                    Value = n
                });
                return n;
            } //end lock

        }

    }
}
