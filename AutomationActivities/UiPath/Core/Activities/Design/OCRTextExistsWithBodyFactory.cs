/*
 * Builds an OCRTextExists with the shared target defaults and an OCR engine from the designer
 * settings or a default. With no designer settings, TimeoutMS also becomes 3000; the base creates
 * Target under that same condition.
 */
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;
using System.Windows;
using System.Activities.Presentation;

namespace UiPath.Core.Activities.Design
{
    [ActivityFiltering(ActivityFilterType.Win32)]
    public sealed class OCRTextExistsWithBodyFactory : TargetActivityFactory<OCRTextExists>
    {
        public override OCRTextExists Create(DependencyObject target, IDataObject dataObject)
        {
            var activity = base.Create(target, dataObject);
            activity.OCREngine = OcrUtils.GetSettingsEngineOrDefault((target as WorkflowViewElement)?.Context);

            if (!DesignerMetadata.HasSettings)
            {
                activity.Target.TimeoutMS = 3000;
            }

            return activity;
        }
    }
}
