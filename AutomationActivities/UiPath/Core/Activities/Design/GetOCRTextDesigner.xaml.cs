/*
 * Keeps an OCR engine's handler in step with this activity's settings while it is edited in the
 * designer. Once the designer has loaded, it listens to the activity's own model item and to
 * whatever OCREngine value exists at that point. When the engine gets a Handler, the handler
 * receives a new Image argument and, if it has an ExtractWords property, that flag is set. The
 * flag is true only when WordsInfo has an expression, and it is worked out again whenever
 * WordsInfo changes. Errors in both listeners are swallowed.
 */
using System.Activities;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using System.Collections.Generic;
using System.Drawing;
using UiPath.Shared.Activities.Services;

namespace UiPath.Core.Activities.Design;

public partial class GetOCRTextDesigner
{

    public GetOCRTextDesigner()
    {
        InitializeComponent();
        // Only activities whose result is a sequence of rectangle-and-text pairs can be dropped as
        // the engine handler.
        OCREngineHandlerContainer.AllowedItemType = typeof(Activity<IEnumerable<KeyValuePair<Rectangle, string>>>);
        Loaded += GetOCRTextDesigner_Loaded;
    }

    private void GetOCRTextDesigner_Loaded(object sender, RoutedEventArgs e)
    {
        ModelItem.PropertyChanged += ModelItem_PropertyChanged;
        // If OCREngine is unset here, only WordsInfo changes are tracked.
        var oCREngine = ModelItem.Properties["OCREngine"]?.Value;

        if (oCREngine != null)
        {
            oCREngine.PropertyChanged += OCREngineChanged;
        }
    }

    private void OCREngineChanged(object sender, PropertyChangedEventArgs e)
    {
        try
        {
            // Only reacts when the handler is set, not when it is cleared to null.
            if (e.PropertyName == "Handler" && ModelItem.Properties["OCREngine"].Value
                .Properties["Handler"].ComputedValue is not null)
            {
                var handler = ModelItem.Properties["OCREngine"].Value.Properties["Handler"].Value;
                handler.Properties["Image"].SetValue(ArgumentFactoryHelper
                    .CreateValueArgument<Image>(nameof(Image)));
                // Handlers that have no ExtractWords property get only the Image argument.
                if (handler.Properties.Find("ExtractWords") is not null)
                {
                    // The short-circuit skips reading Expression when WordsInfo is null; a
                    // WordsInfo without an expression also gives false.
                    var extractWords = ModelItem.Properties["WordsInfo"].ComputedValue != null && ModelItem.Properties["WordsInfo"].Value.Properties["Expression"].Value != null;

                    handler.Properties["ExtractWords"].SetValue(extractWords);
                }
            }
        }
        catch
        {
            // ignored
        }
    }

    private void ModelItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        try
        {
            if (e.PropertyName != "WordsInfo") return;
            var handler = ModelItem.Properties["OCREngine"].Value.Properties["Handler"].Value;
            // The checks run in order, so the property lookup is never reached on an empty
            // handler.
            if (handler is not null && handler.GetCurrentValue() is not null && handler.Properties.Find("ExtractWords") is not null)
            {
                var extractWords = ModelItem.Properties["WordsInfo"].ComputedValue != null && ModelItem.Properties["WordsInfo"].Value.Properties["Expression"].Value != null;
                handler.Properties["ExtractWords"].SetValue(extractWords);
            }
        }
        catch
        {
            // ignored
        }
    }
}
