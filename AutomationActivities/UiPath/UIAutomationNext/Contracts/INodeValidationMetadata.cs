namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Extra details of a node validation, such as a Java runtime path or remote driver versions.
    /// </summary>
    internal interface INodeValidationMetadata
    {
        string ErrorMessage { get; }
    }
}
