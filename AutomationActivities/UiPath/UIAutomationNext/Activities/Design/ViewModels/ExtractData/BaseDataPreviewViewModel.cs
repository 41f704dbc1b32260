using System.Data;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;

/// <summary>
/// The preview of the extracted table in the extraction wizard: the rows the driver returned, and
/// what the view tells of each column.
/// </summary>
internal abstract class BaseDataPreviewViewModel : BaseViewModel
{
    private readonly IDataExtractionService _dataExtractionService;

    protected BaseDataPreviewViewModel(IDataExtractionService dataExtractionService)
    {
        _dataExtractionService = dataExtractionService;
    }

    public DataTable Data { get; private set; } = new DataTable();

    /// <summary>
    /// Shows the rows of the driver's extracted data; empty data empties the preview.
    /// </summary>
    public void LoadData(string xmlData)
    {
        var table = new DataTable();
        if (!string.IsNullOrEmpty(xmlData))
        {
            _dataExtractionService.ImportXmlData(xmlData, table);
        }

        Data = table;
        OnPropertyChanged(nameof(Data));
        UpdateColumnStatistics();
    }

    public abstract void UpdateColumnStatistics();
}
