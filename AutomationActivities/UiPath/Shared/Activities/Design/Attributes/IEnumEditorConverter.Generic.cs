/*
 * Declares a two-way conversion between a struct input value and a workflow InArgument of another
 * struct type, with a nullable result on the way back.
 */
namespace UiPath.Shared.Activities.Design.Attributes
{
    internal interface IEnumEditorConverter<TInput, TOutput>
        where TInput : struct
        where TOutput : struct
    {
        System.Activities.InArgument<TOutput> Convert(TInput input);
        TInput? ConvertBack(System.Activities.InArgument<TOutput> inArgument, System.Activities.Presentation.Model.ModelItem modelItem);
    }
}
