/*
 * Contract for a string-keyed container of typed entries, enumerable as key/entry pairs. Get falls
 * back to a caller default, and Set returns the container so calls can chain.
 */
using System.Collections;
using System.Collections.Generic;

namespace UiPath.Semantic.Activities.Collection;

internal interface ITypedBagContainer : IEnumerable<KeyValuePair<string, TypedBagEntry>>, IEnumerable
{
    T Get<T>(string key, T defaultValue = default);

    ITypedBagContainer Set<T>(string key, T value, bool replace = true);

    bool Has(string key);

    T Remove<T>(string key);

    void CopyTo(ITypedBagContainer container);

    void CopyFrom(ITypedBagContainer container);
}
