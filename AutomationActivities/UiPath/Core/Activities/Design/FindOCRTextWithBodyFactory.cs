/*
 * Builds a FindOCRText with the shared target defaults and an OCR engine from the designer
 * settings, or a default when the target has no WorkflowViewElement context. It also pins Version
 * to V2023_4 and is marked for Win32 filtering.
 */
using System.Windows;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Core.Activities.Design
{
    [ActivityFiltering(ActivityFilterType.Win32)]
    public sealed class FindOCRTextWithBodyFactory : TargetActivityFactory<FindOCRText>
    {
        public override FindOCRText Create(DependencyObject target, IDataObject dataObject)
        {
            FindOCRText activity = base.Create(target, dataObject);
            activity.OCREngine = OcrUtils.GetSettingsEngineOrDefault((target as System.Activities.Presentation.WorkflowViewElement)?.Context);
            activity.Version = ActivityVersion.V2023_4;
            return activity;
        }
    }
}
