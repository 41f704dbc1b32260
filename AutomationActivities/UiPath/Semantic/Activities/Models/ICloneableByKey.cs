/*
 * Key-based cloning. T is covariant, so an ICloneableByKey<ISchemaElement> converts to an
 * ICloneableByKey<object>.
 */
namespace UiPath.Semantic.Activities.Models;

internal interface ICloneableByKey<out T>
{
    string Key { get; }
    T CloneByKey(string key);
}
