/*
 * Options for choosing an attribute during data extraction: the parent scrape table view model,
 * candidate attributes, an optional position, a source column, and whether the request comes from
 * extract similar.
 */
using System.Collections.Generic;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface IExtractDataSelectAttributeOptions
    {
        IScrapeTableViewModel ParentViewModel { get; }

        IEnumerable<AttributeEntry> Attributes { get; }

        System.Drawing.Point? Position { get; }

        UiPath.UIAutomationNext.Models.ExtractData.DataSourceColumn FromColumn { get; }

        bool FromExtractSimilar { get; }
    }
}
