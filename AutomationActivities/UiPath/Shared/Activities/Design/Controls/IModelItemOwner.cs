/*
 * Exposes the workflow model item that an object is bound to.
 */
using System.Activities.Presentation.Model;

namespace UiPath.Shared.Activities.Design.Controls
{
    internal interface IModelItemOwner
    {
        ModelItem ModelItem { get; }
    }
}
