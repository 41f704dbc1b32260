/*
 * Variables are both members and expressions, with a settable default value.
 */
namespace UiPath.Studio.Analyzer.Models;

public interface IVariableModel : IMemberModel, IExpressionModel
{
    string DefaultValue { get; set; }
}
