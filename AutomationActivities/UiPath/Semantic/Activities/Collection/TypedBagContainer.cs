/*
 * Maps string keys to values tagged with the type they were stored under (typeof(T) in Set). Get
 * and Remove return a default when the key is missing or the value is not of the requested type.
 * Copying goes by a direct dictionary copy when the target is also this class, or else by Set
 * closed over each entry's recorded type, taken from a per-type cache.
 */
using System.Collections;
using System.Reflection;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Extensions;
using UiPath.Shared.Testing.Orchestrator.Extensions;

namespace UiPath.Semantic.Activities.Collection;

[JsonConverter(typeof(JsonTypedBagConverter))]
internal class TypedBagContainer : ITypedBagContainer, IEnumerable<KeyValuePair<string, TypedBagEntry>>
{
    private readonly Dictionary<string, TypedBagEntry> _bag = new();

    /// <summary>
    /// Open generic Set&lt;T&gt;; GetGenericSetMethod closes it over a runtime Type so callers
    /// holding only a Type can still store a correctly tagged value.
    /// </summary>
    public static readonly MethodInfo SSetMethod = typeof(TypedBagContainer).GetMethod(nameof(Set), BindingFlags.Instance | BindingFlags.Public)!;
    private static readonly Dictionary<Type, MethodInfo> sSetMethods = new();

    public ITypedBagContainer Set<T>(string key, T value, bool replace = true)
    {
        // With replace false, a duplicate key throws from Dictionary.Add instead of overwriting
        // the existing entry.
        if (replace)
            _bag[key] = TypedBagEntry.Create(typeof(T), value);
        else
            _bag.Add(key, TypedBagEntry.Create(typeof(T), value));
        return this;
    }

    public T? Get<T>(string key, T? defaultValue = default)
    {
        if (!_bag.TryGetValue(key, out var typedBagEntry))
            return defaultValue;
        // The check uses the stored runtime value, not the recorded type: a stored null, or an int
        // read back as long, yields defaultValue.
        if (typedBagEntry.Value is not T result)
            result = defaultValue;
        return result;
    }

    public bool Has(string key)
    {
        return _bag.ContainsKey(key);
    }

    public T? Remove<T>(string key)
    {
        if (!_bag.TryGetValue(key, out var typedBagEntry))
            return default;
        _bag.Remove(key);
        return typedBagEntry.Value is not T result ? default : result;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public IEnumerator<KeyValuePair<string, TypedBagEntry>> GetEnumerator()
    {
        return _bag.GetEnumerator();
    }

    // copies contents to given container
    public void CopyTo(ITypedBagContainer container)
    {
        if (container is TypedBagContainer typedContainer) // improve performance for native container
        {
            // The native path clears the target first, so keys only the target held are lost; the
            // Set path below keeps them.
            typedContainer.CopyDictionary(_bag);
            return;
        }
        // we don't know the underlying implementation of given interface,
        // call Set() for each existing type in our collection
        foreach (var autoKeyValuePair in _bag)
        {
            var typedBagEntry = autoKeyValuePair.Value;
            GetGenericSetMethod(typedBagEntry.ValueType)!.Invoke(container, [autoKeyValuePair.Key, typedBagEntry.Value, true]);
        }
    }

    // copies contents from given container
    public void CopyFrom(ITypedBagContainer container)
    {
        container.CopyTo(this);
    }

    public static MethodInfo? GetGenericSetMethod(Type type)
    {
        if (sSetMethods.TryGetValue(type, out var result))
            return result;
        result = SSetMethod.MakeGenericMethod(type);
        sSetMethods.Add(type, result);
        return result;
    }

    protected void CopyDictionary(Dictionary<string, TypedBagEntry> source)
    {
        _bag.Clear();
        _bag.AddRange(source);
    }
}
