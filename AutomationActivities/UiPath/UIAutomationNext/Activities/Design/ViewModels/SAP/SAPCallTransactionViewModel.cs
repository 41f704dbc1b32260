/*
 * A designer view model for the call-transaction activity. It exposes the fixed prefix list to a
 * combobox and writes the chosen prefix back to the model item.
 */
using System.Activities;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.SAP;
#pragma warning disable OverriddenPropertyCreatesNoise

internal class SAPCallTransactionViewModel : ActivityViewModel
{
    public SAPCallTransactionViewModel()
    {
    }

    public IEnumerable<string> DefaultPrefixes => SAPCallTransactionConstants.DefaultPrefixes;

    /// <summary>
    /// The index is ignored and only the text is used. A null value clears Prefix instead of
    /// storing an argument, so deselecting in the combobox leaves the activity with no prefix.
    /// </summary>
    public void ItemSelectionChanged(int index, string value)
    {
        ModelItem.SetValue(nameof(NSAPCallTransaction.Prefix), value == null ? null : new InArgument<string>(value));
    }

    protected override void OnModelItemChanged()
    {
        base.OnModelItemChanged();
        // Required so that prefixes can be selected in the combobox when designer is reloaded from XAML.
        OnPropertyChanged(nameof(DefaultPrefixes));
    }
}
