namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Designer of the SAP table cell scope: the activities it runs in the cell.
    /// </summary>
    public partial class CellScopeDesigner
    {
        public CellScopeDesigner()
        {
            InitializeComponent();
        }
    }
}
