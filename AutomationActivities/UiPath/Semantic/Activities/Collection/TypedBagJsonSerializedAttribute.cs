using System.Collections.Concurrent;
using System.Reflection;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Collection;

/// <summary>
/// Marks type as serailizable inside <see cref="TypedBagContainer"/> (via <see cref="JsonTypedBagConverter"/>).
/// NB: Inheritance is NOT taken consideration when serializing.
/// </summary>
[AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class | AttributeTargets.Enum)]
class TypedBagJsonSerializedAttribute : Attribute
{
    /// <summary>
    /// Filled once on first lookup; types loaded into the domain afterwards are never added.
    /// </summary>
    private static readonly Dictionary<Type, TypedBagJsonSerializedAttribute> sDecoratedTypes = new();

    public TypedBagJsonSerializedAttribute(string? typeName = null)
    {
        TypeName = typeName;
    }

    /// <summary>
    /// Type name (defaults to <see cref="MemberInfo.Name"/> if <c>null</c>).
    /// </summary>
    public string? TypeName { get; set; }

    /// <summary>
    /// Finds a System.Type that was decorated with <see cref="TypedBagJsonSerializedAttribute"/> by name.
    /// </summary>
    /// <param name="typeName">Full type name (<see cref="MemberInfo.Name"/>) or name set by <see cref="TypedBagJsonSerializedAttribute.TypeName"/>.</param>
    /// <returns>Found type or <c>null</c>.</returns>
    public static Type? GetTypeByName(string typeName)
    {
        // The cache is built lazily from all currently loaded assemblies.
        if (sDecoratedTypes.Count == 0)
            FillCache();

        foreach (var keyValue in sDecoratedTypes)
        {
            // Comparison ignores case, and the first match in dictionary order wins when two types
            // share a name.
            if (string.Equals(keyValue.Value.TypeName ?? keyValue.Key.Name, typeName, StringComparison.OrdinalIgnoreCase))
                return keyValue.Key;
        }

        return null;
    }

    public static IEnumerable<Type> GetDecoratedTypes(Assembly[]? assemblies = null)
    {
        // The assemblies argument is only used when the cache is still empty; once filled it is
        // ignored.
        if (sDecoratedTypes.Count == 0)
            FillCache(assemblies);

        foreach (var keyValue in sDecoratedTypes)
        {
            yield return keyValue.Key;
        }
    }

    private static void FillCache(Assembly[]? assemblies = null)
    {
        assemblies ??= AppDomain.CurrentDomain.GetAssemblies();
        foreach (var assembly in assemblies)
        {
            foreach (var type in assembly.GetLoadableTypes())
            {
                var typedBagSerializationAttribute = type.GetCustomAttribute<TypedBagJsonSerializedAttribute>();
                if (typedBagSerializationAttribute == null)
                    continue;
                // Indexer assignment keeps the last attribute seen if a type appears in more than
                // one assembly list.
                sDecoratedTypes[type] = typedBagSerializationAttribute;
            }
        }
    }
}
