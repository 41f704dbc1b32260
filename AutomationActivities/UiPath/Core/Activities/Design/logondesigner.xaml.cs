/*
 * Code-behind for a logon designer that exposes an executable picker filter.
 */
using System.CodeDom.Compiler;
using System.Windows;
using UiPath.Activities.Presentation;

namespace UiPath.Core.Activities.Design;

public partial class LogonDesigner
{
    /// <summary>
    /// The first entry matches only the two named executables, and the second allows any .exe file.
    /// </summary>
    public string ApplicationFilter
    {
        get
        {
            return "SAP Logon|saplogon.exe;saplgpad.exe|Any executable|*.exe";
        }
    }

    public LogonDesigner()
    {
        InitializeComponent();
    }
}
