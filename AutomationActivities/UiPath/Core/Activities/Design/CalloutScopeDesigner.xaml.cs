namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Designer of the callout scope: the target the callout points at and the form it shows.
    /// </summary>
    public partial class CalloutScopeDesigner
    {
        public CalloutScopeDesigner()
        {
            InitializeComponent();
        }
    }
}
