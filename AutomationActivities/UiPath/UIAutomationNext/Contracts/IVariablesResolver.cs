namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Gives the values of the workflow's variables by name.
    /// </summary>
    internal interface IVariablesResolver
    {
        bool TryGetValue(string variableName, out object value);
    }
}
