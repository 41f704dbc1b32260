/*
 * Code insertion options; cursor movement after insertion and auto-indent both default to enabled.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.CodeEditor;

[FeatureRequirement("CodeEditorServiceV1")]
public class InsertCodeOptions
{
    public bool MoveCursorAfterInsertion { get; set; } = true;
    public bool AutoIndent { get; set; } = true;
}
