/*
 * Button information that exposes only its ButtonType role.
 */
namespace UiPath.Semantic.Activities.Models;
internal interface IButtonInfo
{
    ButtonType Type { get; }
}
