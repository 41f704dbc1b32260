using System.Activities;
using System.Activities.Presentation;
using System.Activities.Presentation.Model;
using System.Activities.Presentation.View;
using System.Activities.Statements;
using System.Linq;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Makes a model item outside any open workflow, for the wizards that build activities for the
/// coded workflow editor: a sequence in a model tree of its own that holds the given variables,
/// so that the wizards' editors see them as in scope, with Studio's expression editor when the
/// host has one.
/// </summary>
internal class DetachedModelItemFactory : IDetachedModelItemFactory
{
    private readonly ISimpleExpressionEditorFactory _expressionEditorFactory;

    public DetachedModelItemFactory(ISimpleExpressionEditorFactory expressionEditorFactory)
    {
        _expressionEditorFactory = expressionEditorFactory;
    }

    public ModelItem Create(DetachedModelItemOptions options = null)
    {
        var root = new Sequence();
        foreach (var variable in options?.VariablesProvider?.Variables ?? Enumerable.Empty<UiPath.UIAutomationNext.Models.VariableInfo>())
        {
            if (variable.Type != null)
            {
                root.Variables.Add(Variable.Create(variable.Name, variable.Type, VariableModifiers.None));
            }
        }

        var context = new EditingContext();
        var modelTreeManager = new ModelTreeManager(context);
        context.Services.Publish(modelTreeManager);
        modelTreeManager.Load(root);

        var modelItem = modelTreeManager.Root;
        if (_expressionEditorFactory?.IsSupported == true && _expressionEditorFactory.Create(modelItem) is { } expressionEditor)
        {
            context.Services.Publish<IExpressionEditorService>(expressionEditor);
        }

        return modelItem;
    }
}
