namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Designer of the start process activity; its settings are in the property grid.
    /// </summary>
    public partial class StartApplicationDesigner
    {
        public StartApplicationDesigner()
        {
            InitializeComponent();
        }
    }
}
