/*
 * Designers that can update a model item from a given UI element node.
 */
using System.Activities.Presentation.Model;

namespace UiPath.Core.Activities.Designers.Contracts
{
    internal interface IUpdateableElementDesigner
    {
        void UpdateElement(ModelItem modelItem, UiElement node);
    }
}
