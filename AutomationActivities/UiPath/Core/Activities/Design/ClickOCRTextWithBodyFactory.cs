/*
 * Builds a ClickOCRText with the shared target defaults and an OCR engine from the designer
 * settings or a default. The class is not sealed because DoubleClickOCRTextWithBodyFactory extends
 * it.
 */
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;
using System.Windows;

namespace UiPath.Core.Activities.Design
{
    [ActivityFiltering(ActivityFilterType.Win32)]
    public class ClickOCRTextWithBodyFactory : TargetActivityFactory<ClickOCRText>
    {
        public override ClickOCRText Create(DependencyObject target, IDataObject dataObject)
        {
            var activity = base.Create(target, dataObject);
            // A target that is not a WorkflowViewElement passes a null context.
            activity.OCREngine = OcrUtils.GetSettingsEngineOrDefault((target as System.Activities.Presentation.WorkflowViewElement)?.Context);
            return activity;
        }
    }
}
