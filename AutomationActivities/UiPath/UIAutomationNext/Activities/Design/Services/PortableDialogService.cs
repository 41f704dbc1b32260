/*
 * Turns dialog and message box requests into calls on the Studio dialog service taken from the
 * workflow design API. Initialize has to run first: it stores that dialog service and sets
 * IsAvailable, which ShowDialog checks before doing anything. ShowDialog wraps a custom dialog
 * description in a web dialog with generated script ids. ShowMessageBox builds a dialog with
 * markdown content, an icon name and one button per possible result, then casts the id of the
 * clicked button back to a MessageBoxResult.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using UiPath.Shared.Activities.Design.Models.Interfaces;

using UiPath.Studio.Activities.Api;
using UiPath.Studio.Activities.Api.DialogServices;
using UiPath.Studio.Activities.Api.DialogServices.Web;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Logger;

using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    /// <inheritdoc />
    internal class PortableDialogService : IPortableDialogService
    {
        private readonly IBaseLogger _logger;

        /// <summary>
        /// Null until Initialize reads it from the workflow design API.
        /// </summary>
        private IDialogService _dialogService;
        public PortableDialogService(IBaseLogger logger)
        {
            _logger = logger;
        }

        /// <inheritdoc />
        public void Initialize(IWorkflowDesignApi workflowDesignApi)
        {
            // If reading DialogService throws, the exception is only traced and IsAvailable stays
            // false, so ShowDialog keeps refusing calls.
            try
            {
                _dialogService = workflowDesignApi.DialogService;
                // Set after the assignment so the flag turns true only once the dialog service was
                // read without an exception.
                IsAvailable = true;
            }
            catch (Exception ex)
            {
                ex.Trace(TraceEventType.Error);
            }
        }

        /// <inheritdoc />
        public bool IsAvailable { get; private set; }

        /// <inheritdoc />
        public Task<TResult> ShowDialog<TResult>(Contracts.CustomDialog dialog)
        {
            // Throws when Initialize was never called or its read failed.
            if (!IsAvailable)
            {
                throw new InvalidOperationException("Service not initialized.");
            }

            // Only the height comes from dialog.Size; the width is left unset. Each script gets an
            // id from its index, so three scripts become UIA-Dialog0, UIA-Dialog1 and UIA-Dialog2.
            // When Scripts is null, Scripts stays null.
            var customDialog = new CustomWebDialog<TResult>()
            {
                DefaultResult = default,
                Name = dialog.Name,
                Size = new DialogSize()
                {
                    Height = dialog.Size
                },
                Scripts = dialog.Scripts?.Select((script, i) => new Script()
                {
                    Id = $"UIA-Dialog{i}",
                    Source = script
                  }).ToList(),
                Render = dialog.Render,
            };

            // The returned task is passed through unchanged, so the result type chosen by the
            // caller is whatever the dialog service produces.
            return _dialogService.ShowMessage<TResult>(customDialog);
        }

        /// <inheritdoc />
        public async Task<MessageBoxResult> ShowMessageBox(IMessageSettings settings)
        {
            // The message goes through ToMarkdown, so settings.Message must not be null; Replace
            // would throw on a null string.
            var dialogSettings = new Dialog
            {
                Content = ToMarkdown(settings.Message),
                Title = settings.Caption,
                Icon = GetDialogIcon(settings.Icon),
            };

            // ButtonLabels are matched to buttons by position, and a missing or short array falls
            // back to the resource label for that slot. For example, YesNoCancel with labels
            // ["Save", "Discard"] shows Save, Discard and a resource Cancel.
            switch (settings.Buttons)
            {
                case MessageBoxButton.OK:
                    // Each button Id is the int value of its MessageBoxResult, which lets the cast
                    // at the end map the clicked id straight back.
                    dialogSettings.Actions.Add(new Button
                    {
                        Id = (int)MessageBoxResult.OK,
                        IsCancel = false,
                        IsDefault = true,
                        Label = settings.ButtonLabels?.FirstOrDefault() ?? Resources.OK,
                    });
                    break;
                case MessageBoxButton.OKCancel:
                    dialogSettings.Actions.Add(new Button
                    {
                        Id = (int)MessageBoxResult.OK,
                        IsCancel = false,
                        IsDefault = true,
                        Label = settings.ButtonLabels?.FirstOrDefault() ?? Resources.OK,
                    });

                    // Skip(1) picks the second label, so a one-entry array customises only OK.
                    dialogSettings.Actions.Add(new Button
                    {
                        Id = (int)MessageBoxResult.Cancel,
                        IsCancel = true,
                        IsDefault = false,
                        Label = settings.ButtonLabels?.Skip(1).FirstOrDefault() ?? Resources.Cancel,
                    });
                    break;
                case MessageBoxButton.YesNoCancel:
                    dialogSettings.Actions.Add(new Button
                    {
                        Id = (int)MessageBoxResult.Yes,
                        IsCancel = false,
                        IsDefault = true,
                        Label = settings.ButtonLabels?.FirstOrDefault() ?? Resources.Yes,
                    });

                    dialogSettings.Actions.Add(new Button
                    {
                        Id = (int)MessageBoxResult.No,
                        IsCancel = false,
                        IsDefault = false,
                        Label = settings.ButtonLabels?.Skip(1).FirstOrDefault() ?? Resources.No,
                    });

                    dialogSettings.Actions.Add(new Button
                    {
                        Id = (int)MessageBoxResult.Cancel,
                        IsCancel = true,
                        IsDefault = false,
                        Label = settings.ButtonLabels?.Skip(2).FirstOrDefault() ?? Resources.Cancel,
                    });
                    break;
                case MessageBoxButton.YesNo:
                    dialogSettings.Actions.Add(new Button
                    {
                        Id = (int)MessageBoxResult.Yes,
                        IsCancel = false,
                        IsDefault = true,
                        Label = settings.ButtonLabels?.FirstOrDefault() ?? Resources.Yes,
                    });

                    // In YesNo the No button is marked as the cancel action, because there is no
                    // Cancel button to carry that role.
                    dialogSettings.Actions.Add(new Button
                    {
                        Id = (int)MessageBoxResult.No,
                        IsCancel = true,
                        IsDefault = false,
                        Label = settings.ButtonLabels?.Skip(1).FirstOrDefault() ?? Resources.No,
                    });
                    break;
                default:
                    // Any other MessageBoxButton value throws before a dialog is shown.
                    throw new ArgumentOutOfRangeException();
            }

            // The dialog service returns the Id of the chosen button, and the cast turns it back
            // into the matching MessageBoxResult.
            return (MessageBoxResult)await _dialogService.ShowMessage(dialogSettings);
        }

        private static string GetDialogIcon(MessageBoxImage icon)
        {
            // Only Warning and Error get their own icon name; Information, Question, None and
            // every other value show as "info".
            return icon switch
            {
                MessageBoxImage.Warning => "warning",
                MessageBoxImage.Error => "error",
                _ => "info",
            };
        }

        private static string ToMarkdown(string input)
        {
            // Only these four exact lowercase tags are converted and every other markup passes
            // through unchanged, so "<b>Note</b>" becomes "**Note**" but "<B>Note</B>" stays as it
            // is.
            return input
                .Replace("<b>", "**")
                .Replace("</b>", "**")

                .Replace("<i>", "*")
                .Replace("</i>", "*");
        }
    }
}
