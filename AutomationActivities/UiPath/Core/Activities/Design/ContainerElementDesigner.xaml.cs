namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Designer of the element scope: the element it finds and the activities it runs in it.
    /// </summary>
    public partial class ContainerElementDesigner
    {
        public ContainerElementDesigner()
        {
            InitializeComponent();
        }
    }
}
