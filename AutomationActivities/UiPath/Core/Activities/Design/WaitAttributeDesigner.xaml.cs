namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Designer of the wait attribute activity: the target whose attribute it waits for.
    /// </summary>
    public partial class WaitAttributeDesigner
    {
        public WaitAttributeDesigner()
        {
            InitializeComponent();
        }
    }
}
