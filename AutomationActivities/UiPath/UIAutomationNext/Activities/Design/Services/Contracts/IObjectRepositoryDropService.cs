/*
 * Bookkeeping for object repository references dropped into the designer. References are
 * registered, parents are recorded against a reference string and looked up later, and missing
 * variables are added through a variables provider for one or many references.
 */
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IObjectRepositoryDropService
{
    void Register(IObjectReference reference);
    void RegisterParent(string reference, IObjectReference parentReference);
    IObjectReference GetParent(string reference, bool remove = true);
    bool IsDragAndDrop(IObjectReference reference);

    void AddMissingVariables(IObjectReference reference, IVariablesProvider variablesProvider, bool delayed = false);
    void AddMissingVariables(IEnumerable<IObjectReference> objects, IVariablesProvider variablesProvider);
}
