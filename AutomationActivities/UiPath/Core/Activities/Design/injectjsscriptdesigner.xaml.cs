/*
 * Code-behind for a script-injection designer that exposes its file dialog filter.
 */
using System.CodeDom.Compiler;
using System.Windows;

namespace UiPath.Core.Activities.Design;

public partial class InjectJSScriptDesigner
{

    public InjectJSScriptDesigner()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Uses pairs of description and pattern separated by pipes: a localized JavaScript label for
    /// *.js, then a localized all-files label for *.*.
    /// </summary>
    public string JavaScriptFilesFilter
    {
        get
        {
            return $"{UiPath.Core.Activities.Design.Properties.UiPath_Core_Activities_Design.JavascriptFilesText} (*.js)|*.js|{UiPath.Core.Activities.Design.Properties.UiPath_Core_Activities_Design.AllFilesText} (*.*)|*.*";
        }
    }
}
