using System.Data;
using System.Windows.Controls;

namespace UiPath.UIAutomationNext.Activities.Design.Windows
{
    internal static class DataGridExtensions
    {
        /// <summary>
        /// Shows the table's rows on the grid's own thread; the source is cleared first so the
        /// columns are generated again for the new table.
        /// </summary>
        public static void SetSafeItemsSource(this DataGrid dataGrid, DataTable table)
        {
            dataGrid.Dispatcher.Invoke(() =>
            {
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = table?.DefaultView;
            });
        }
    }
}
