/*
 * Keeps a named list of cache entries, each tied to a string key and a UI element type and
 * carrying a typed bag and an optional trace. The container wraps a List and implements IList, but
 * Add replaces any entry with the same key, so keys stay unique only when entries arrive through
 * Add; Insert, the indexer setter and the constructor that takes entries do not check this.
 * GetEntry looks up entries by key and element type together.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Collection;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models;

internal class ExecutionCacheContainer : IList<ExecutionCacheEntry>
{
    private readonly List<ExecutionCacheEntry> _cache;
    public ExecutionCacheContainer(string identifier)
    {
        Identifier = identifier;
        _cache = new List<ExecutionCacheEntry>();
    }

    public ExecutionCacheContainer(IEnumerable<ExecutionCacheEntry> entries, string identifier)
    {
        Identifier = identifier;
        // A null sequence gives an empty cache; otherwise the entries are copied into a new list.
        _cache = new List<ExecutionCacheEntry>(entries ?? Enumerable.Empty<ExecutionCacheEntry>());
    }

    public string Identifier { get; }

    public IEnumerator<ExecutionCacheEntry> GetEnumerator()
    {
        return _cache.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Add(ExecutionCacheEntry item)
    {
        // Null items are dropped without an error.
        if (item == null) return;

        // The match uses Key alone and ignores Type, so adding an entry whose key is already
        // present but with another type removes the old entry and appends the new one at the end.
        var existingItem = _cache.FirstOrDefault(e => e.Key == item.Key);
        if (existingItem != null)
        {
            _cache.Remove(existingItem);
        }

        _cache.Add(item);
    }

    public void Clear()
    {
        _cache.Clear();
    }

    public bool Contains(ExecutionCacheEntry item)
    {
        return _cache.Contains(item);
    }

    public void CopyTo(ExecutionCacheEntry[] array, int arrayIndex)
    {
        _cache.CopyTo(array, arrayIndex);
    }

    public bool Remove(ExecutionCacheEntry item)
    {
        return _cache.Remove(item);
    }

    public int Count => _cache.Count;

    public bool IsReadOnly => false;

    public int IndexOf(ExecutionCacheEntry item)
    {
        return _cache.IndexOf(item);
    }

    public void Insert(int index, ExecutionCacheEntry item)
    {
        _cache.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
        _cache.RemoveAt(index);
    }

    public ExecutionCacheEntry this[int index] 
    {
        get { return _cache[index]; }
        set { _cache[index] = value; }
    }

    public ExecutionCacheEntry GetEntry(string fieldTargetIdentifier, UIElementType rawElemElementType)
    {
        // Returns null when no entry has both the key and the type; if duplicates exist, the first
        // one in list order wins.
        return _cache.FirstOrDefault(f => f.Key == fieldTargetIdentifier && f.Type == rawElemElementType);
    }
}

internal class ExecutionCacheEntry
{
    private TypedBagContainer _typedBagContainer;

    public ExecutionCacheEntry(string key, UIElementType type)
    {
        Key = key;
        Type = type;
    }

    public string Key { get; }
    public UIElementType Type { get; }
    /// <summary>
    /// Serialized under the name Data through the typed-bag converter.
    /// </summary>
    [JsonProperty("Data")]
    [JsonConverter(typeof(JsonTypedBagConverter), JsonTypedBagConverterTypeHandling.OnlyDecorated)]
    public TypedBagContainer TypedBag
    {
        get
        {
            // Created on first read, and again after null is assigned, so the getter never returns
            // null.
            return _typedBagContainer ??= new TypedBagContainer();            
        }
        set { _typedBagContainer = value; }
    }

    public IEnumerable<string> Trace { get; set; }
}
