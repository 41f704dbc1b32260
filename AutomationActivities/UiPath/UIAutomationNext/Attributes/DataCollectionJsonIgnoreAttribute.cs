using System;

namespace UiPath.UIAutomationNext.Attributes
{
    /// <summary>
    /// Keeps a member out of the JSON that the runtime data collection writes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    internal sealed class DataCollectionJsonIgnoreAttribute : Attribute
    {
    }
}
