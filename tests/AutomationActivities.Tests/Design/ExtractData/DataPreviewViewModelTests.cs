using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
using Xunit;

namespace AutomationActivities.Tests.Design.ExtractData
{
    public class DataPreviewViewModelTests
    {
        [Fact]
        public void ThePreviewCountsTheRowsWithAValueOfEachColumnAndEmptiesOnEmptyData()
        {
            var preview = new DataPreviewViewModel(new XmlImportService());

            preview.LoadData("<Rows><Row><Name>a</Name><Price>1</Price></Row><Row><Name>b</Name><Price> </Price></Row></Rows>");

            Assert.Equal(2, preview.MaxRows);
            Assert.Equal(new[] { ("Name", 2), ("Price", 1) }, preview.Columns.Select(c => (c.ColumnName, c.RowsWithValue)));

            preview.LoadData(string.Empty);

            Assert.Equal(0, preview.MaxRows);
            Assert.Empty(preview.Columns);
        }

        /// <summary>
        /// Reads extracted rows written as plain XML elements, one element a row.
        /// </summary>
        private class XmlImportService : IDataExtractionService
        {
            public bool ImportXmlData(string xmlData, DataTable dataTable)
            {
                var set = new DataSet();
                set.ReadXml(new StringReader(xmlData), XmlReadMode.InferSchema);
                dataTable.Merge(set.Tables[0]);
                return false;
            }

            public Task<IDataScrapingMetadata> GetMetadataAsync(IEnumerable<IDataSourceColumn> columns, bool excludeUpdateEntryForUpdatedItems) => throw new NotSupportedException();
            public IUiNodeX GetNativeTableContainer(IDataScrapingMetadata metadata) => throw new NotSupportedException();
            public string GetNativeTableMetadata(IDataScrapingMetadata metadata) => throw new NotSupportedException();
            public bool GetIsSapWebTableFlag(IDataScrapingMetadata metadata) => throw new NotSupportedException();
            public Task<bool> ExtractPageDataAsync(IUiNodeX tableContainer, DataTable dataTable, string metadata, TimeoutToken timeoutToken) => throw new NotSupportedException();
            public Task<string> ExtractDataAsync(IUiNodeX target, string metadata) => throw new NotSupportedException();
            public string GetMetadata(IEnumerable<ColumnData> columns, ref IUiNodeX target) => throw new NotSupportedException();
            public string ExtractData(IUiNodeX target, string metadata) => throw new NotSupportedException();
            public void HighlightResults(IUiNodeX target, string columnName) => throw new NotSupportedException();
            public void RemoveHighlightResults(IUiNodeX target) => throw new NotSupportedException();
            public Task<IDataScrapingResult> ExtractDataAndFlagResultsAsync(IUiNodeX target, string metadata, int maxResults, int skipped) => throw new NotSupportedException();
            public void ApplyColumnFormats(IEnumerable<UiPath.UIAutomationNext.Models.ExtractData.DataColumn> formats, DataTable source, DataTable target) => throw new NotSupportedException();
        }
    }
}
