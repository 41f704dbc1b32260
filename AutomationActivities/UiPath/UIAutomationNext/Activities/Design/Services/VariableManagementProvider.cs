using System.Activities;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.Linq;
using UiPath.Studio.Activities.Api;
using UiPath.Studio.Activities.Api.Locations;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Enums;
using HostVariableInfo = UiPath.Studio.Activities.Api.Locations.VariableInfo;
using VariableInfo = UiPath.UIAutomationNext.Models.VariableInfo;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The variables and arguments of the workflow, read and changed through Studio's variable and
/// argument services; without them there are none.
/// </summary>
internal class VariableManagementProvider : IVariableManagementProvider
{
    private IVariableService _variableService;
    private IArgumentService _argumentService;

    /// <summary>
    /// A null api sets the service to null. Reads then return nothing, and writes through it are
    /// skipped.
    /// </summary>
    public void InitializeVariableService(IWorkflowDesignApi workflowDesignApi)
    {
        _variableService = workflowDesignApi?.VariableService;
    }

    public void InitializeArgumentService(IWorkflowDesignApi workflowDesignApi)
    {
        _argumentService = workflowDesignApi?.ArgumentService;
    }

    public IEnumerable<VariableInfo> GetVariables(ModelItem modelItem)
    {
        // Variables are listed first, then arguments. Arguments carry no default value. Only In
        // arguments become InArgument; every other direction becomes Argument.
        var variables = _variableService?.GetVariables()
            .Select(v => new VariableInfo(v.Name, _variableService.GetDefaultValue(v), v.Type, VariableType.Variable, v)) ?? Enumerable.Empty<VariableInfo>();
        var arguments = _argumentService?.GetArguments()
            .Select(a => new VariableInfo(a.Name, null, a.Type, a.Direction == ArgumentDirection.In ? VariableType.InArgument : VariableType.Argument, a)) ?? Enumerable.Empty<VariableInfo>();

        // Materialized, so the services are queried now and not again each time the result is
        // enumerated.
        return variables.Concat(arguments).ToList();
    }

    public VariableInfo CreateVariable<T>(CreateVariableArgs args)
    {
        if (_variableService == null)
        {
            return null;
        }

        // Overwrites any type the caller put in args with T.
        args.Type = typeof(T);
        var created = _variableService.CreateVariable(args);
        // The default value is taken from args.Expression as passed, not read back from the host.
        // The result is null when the host creates nothing.
        return created == null ? null : new VariableInfo(created.Name, args.Expression, created.Type, VariableType.Variable, created);
    }

    /// <summary>
    /// New entries are created in the workflow and the default values of the others written back;
    /// the host refreshes its variables panel by itself, so forceRefresh asks only that the values be
    /// written even when they did not change.
    /// </summary>
    public void SaveVariables(ModelItem modelItem, IEnumerable<VariableInfo> entries, bool forceRefresh)
    {
        // Null when modelItem is null or its value is not an Activity; the variable is then
        // created without an owner.
        var owner = modelItem?.GetCurrentValue() as Activity;

        foreach (var entry in entries ?? Enumerable.Empty<VariableInfo>())
        {
            var expression = entry.DefaultValue?.ToString();
            if (entry.IsNew)
            {
                if (entry.VariableType == VariableType.Variable)
                {
                    _variableService?.CreateVariable(new CreateVariableArgs { Owner = owner, Name = entry.Name, Type = entry.Type, Expression = expression });
                }
                else
                {
                    // Every new entry that is not a Variable becomes an In argument, whatever its
                    // VariableType.
                    _argumentService?.CreateArgument(new CreateArgumentArgs { Name = entry.Name, Type = entry.Type, Expression = expression, Direction = ArgumentDirection.In });
                }
            }
            else if (entry.Reference is HostVariableInfo variable && (forceRefresh || _variableService?.GetDefaultValue(variable) != expression))
            {
                // Variables are written only when their value changed, unless forceRefresh is set;
                // arguments below are written only when forceRefresh is set.
                _variableService?.SetDefaultValue(variable, expression);
            }
            else if (entry.Reference is ArgumentInfo argument && forceRefresh)
            {
                _argumentService?.SetDefaultValue(argument, expression);
            }
        }
    }

    public bool IsValidIdentifier(string name, VariableType variableType)
    {
        // Every type other than Variable is checked by the argument service. A missing service
        // gives false.
        ILocationValidationService validation = variableType == VariableType.Variable ? _variableService : _argumentService;
        return validation?.GetNameValidations(name) == NameValidations.Valid;
    }
}
