using System.Activities;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Turns the activities that a wizard built into coded workflow code: the descriptor reference of
/// each object repository object that they use, in the order the activities run, each once.
/// </summary>
internal class GenerateCodedWfService : IGenerateCodedWfService
{
    private readonly IStudioCodedWfService _studioCodedWfService;

    public GenerateCodedWfService(IStudioCodedWfService studioCodedWfService)
    {
        _studioCodedWfService = studioCodedWfService;
    }

    public async Task<string> GenerateCodeAsync(Activity root, IEnumerable<VariableInfo> variables)
    {
        var lines = new List<string>();
        // Distinct keeps each reference where the walk first reaches it, so the order of first use
        // is kept and a repeated object gives one line.
        foreach (var reference in GetReferences(root).Distinct())
        {
            var code = await _studioCodedWfService.GetObjectDescriptorReferenceCodeAsync(reference);
            // Empty or whitespace code for a reference adds no line, so no blank lines appear
            // between the joined ones.
            if (!string.IsNullOrWhiteSpace(code))
            {
                lines.Add(code);
            }
        }

        return string.Join(System.Environment.NewLine, lines);
    }

    private static IEnumerable<string> GetReferences(Activity activity)
    {
        if (activity == null)
        {
            yield break;
        }

        // Indexers are skipped because GetValue without index arguments throws on them.
        foreach (var property in activity.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && typeof(IObjectReference).IsAssignableFrom(p.PropertyType)))
        {
            if (property.GetValue(activity) is IObjectReference { Reference: { Length: > 0 } reference })
            {
                yield return reference;
            }
        }

        // An activity's own references come before those of its children, and children are walked
        // depth first.
        foreach (var child in WorkflowInspectionServices.GetActivities(activity))
        {
            foreach (var reference in GetReferences(child))
            {
                yield return reference;
            }
        }
    }
}
