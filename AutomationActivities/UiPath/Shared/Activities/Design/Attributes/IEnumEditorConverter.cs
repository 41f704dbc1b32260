/*
 * Declares a non-generic enum editor converter that receives an EnumModelItemService through
 * Initialize, converts an integer into an InArgument, and converts a model item back to an object.
 */
using UiPath.Shared.Activities.Design.Services;

namespace UiPath.Shared.Activities.Design.Attributes
{
    internal interface IEnumEditorConverter
    {
        void Initialize(EnumModelItemService enumModelItemService);
        System.Activities.InArgument Convert(int input);
        object ConvertBack(System.Activities.Presentation.Model.ModelItem input);
    }
}
