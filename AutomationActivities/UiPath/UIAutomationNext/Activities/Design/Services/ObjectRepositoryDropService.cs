using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Remembers what was dropped from the object repository onto the workflow, so that the designers
/// that the drop creates know their objects came from the library, and the screen each dropped
/// element belongs to; and gives the workflow the variables that the dropped objects use.
/// </summary>
internal class ObjectRepositoryDropService : IObjectRepositoryDropService
{
    private readonly IWindowService _windowService;
    private readonly IDispatcherService _dispatcherService;
    private readonly object _lock = new();
    private readonly HashSet<string> _dropped = new();
    private readonly Dictionary<string, IObjectReference> _parents = new();

    public ObjectRepositoryDropService(IWindowService windowService, IDispatcherService dispatcherService)
    {
        _windowService = windowService;
        _dispatcherService = dispatcherService;
    }

    public void Register(IObjectReference reference)
    {
        if (reference?.Reference == null)
        {
            return;
        }

        lock (_lock)
        {
            _dropped.Add(reference.Reference);
        }
    }

    public void RegisterParent(string reference, IObjectReference parentReference)
    {
        if (reference == null)
        {
            return;
        }

        lock (_lock)
        {
            _parents[reference] = parentReference;
        }
    }

    public IObjectReference GetParent(string reference, bool remove = true)
    {
        if (reference == null)
        {
            return null;
        }

        lock (_lock)
        {
            if (!_parents.TryGetValue(reference, out var parent))
            {
                return null;
            }

            if (remove)
            {
                _parents.Remove(reference);
            }

            return parent;
        }
    }

    public bool IsDragAndDrop(IObjectReference reference)
    {
        lock (_lock)
        {
            return reference?.Reference != null && _dropped.Contains(reference.Reference);
        }
    }

    /// <summary>
    /// Delayed, the variables are added once the dispatcher is done with the drop in progress.
    /// </summary>
    public void AddMissingVariables(IObjectReference reference, IVariablesProvider variablesProvider, bool delayed = false)
    {
        if (delayed)
        {
            _dispatcherService.InvokeAsync(() => AddMissingVariables(new[] { reference }, variablesProvider));
            return;
        }

        AddMissingVariables(new[] { reference }, variablesProvider);
    }

    /// <summary>
    /// The variables that the objects use and the workflow lacks are added, each name once, with
    /// the type and default value that the library kept.
    /// </summary>
    public void AddMissingVariables(IEnumerable<IObjectReference> objects, IVariablesProvider variablesProvider)
    {
        if (variablesProvider == null || objects == null)
        {
            return;
        }

        try
        {
            foreach (var reference in objects)
            {
                reference.EnsureVariablesInContext(variablesProvider);
            }
        }
        catch (Exception e)
        {
            e.Trace();
            _windowService?.ShowError(e.Message);
        }
    }
}
