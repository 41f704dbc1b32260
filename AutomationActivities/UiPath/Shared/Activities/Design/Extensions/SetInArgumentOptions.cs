/*
 * Lists options for setting an InArgument value: none, or escape the value first.
 */
using System.Activities.Presentation.Model;
using System.Linq.Expressions;
using System.Xaml;
using UiPath.Shared.Activities.Design.Business;

namespace UiPath.Shared.Activities.Design.Extensions
{
    internal enum SetInArgumentOptions
    {
        None,
        EscapeValue
    }
}
