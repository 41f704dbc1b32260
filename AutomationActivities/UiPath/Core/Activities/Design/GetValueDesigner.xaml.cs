namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Designer of the get attribute activity: the target whose attribute it reads.
    /// </summary>
    public partial class GetValueDesigner
    {
        public GetValueDesigner()
        {
            InitializeComponent();
        }
    }
}
