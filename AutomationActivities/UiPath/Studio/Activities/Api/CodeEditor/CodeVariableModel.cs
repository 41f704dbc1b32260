/*
 * Value-type record naming a code variable and giving its type as a qualified-name string.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.CodeEditor;

[FeatureRequirement("CodeEditorServiceV1")]
public record struct CodeVariableModel
{
    public string Name { get; set; }
    public string TypeQualifiedName { get; set; }
}
