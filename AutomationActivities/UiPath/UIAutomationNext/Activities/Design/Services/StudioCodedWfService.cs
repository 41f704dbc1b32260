using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Studio.Activities.Api;
using UiPath.Studio.Activities.Api.CodeEditor;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The coded workflow editor of Studio, through its code editor service.
/// </summary>
internal class StudioCodedWfService : IStudioCodedWfService
{
    private ICodeEditorService _codeEditor;

    public bool IsInitialized => _codeEditor != null;

    public bool IsCodeEditorActive => _codeEditor?.IsCodeEditorActive == true;

    public void Initialize(object api)
    {
        // The design API is tried first, and a bare code editor service is taken as is. Any other
        // object leaves the service uninitialized.
        if (api is IWorkflowDesignApi designApi && designApi.HasFeature("CodeEditorServiceV1"))
        {
            _codeEditor = designApi.CodeEditorService;
        }
        else if (api is ICodeEditorService codeEditor)
        {
            _codeEditor = codeEditor;
        }
    }

    public async Task<IEnumerable<VariableInfo>> GetVariablesAtCursorAsync()
    {
        // Call only once IsInitialized is true.
        var variables = await _codeEditor.GetVariablesAtCursor();
        // A type name that does not resolve gives a null type. A null result from the editor gives
        // an empty list.
        return variables?.Select(v => new VariableInfo(v.Name, null, System.Type.GetType(v.TypeQualifiedName ?? string.Empty), VariableType.Variable)).ToList() ?? new List<VariableInfo>();
    }

    public Task InsertCodeAsync(string code) => _codeEditor.InsertCode(code, new InsertCodeOptions(), CancellationToken.None);

    public Task<string> GetObjectDescriptorReferenceCodeAsync(string reference) => _codeEditor.GetObjectDescriptorReferenceCode(reference);
}
