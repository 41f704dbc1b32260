namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Designer of the classic activities that act on one target: the target they find.
    /// </summary>
    public partial class BaseTargetDesigner
    {
        public BaseTargetDesigner()
        {
            InitializeComponent();
        }
    }
}
