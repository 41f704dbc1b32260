using System.Collections.Generic;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// A column to extract: the elements picked for it and the attributes read from them.
    /// </summary>
    internal interface IDataSourceColumn
    {
        IEnumerable<IUiNodeX> GetNodes();

        IEnumerable<ColumnAttribute> GetAttributes();
    }
}
