/*
 * Adds an Extract Data activity through a wizard. The activity is placed into the selected
 * Sequence and, when no enclosing NApplicationCard exists, wrapped in a new one. The container
 * entry point first adds a placeholder NExtractData to the Sequence so it has a ModelItem, then
 * runs RunStaticWizard on it. The placeholder is removed if the wizard throws or is cancelled, and
 * is replaced by the returned card when a scope was created. RunStaticWizard shows
 * DataScrapingWizardWindow. For browser targets it then asks for a next link. It writes the
 * target, metadata, maximum results, next link and ContinueOnError into the model item in one
 * editing scope.
 */
using System;
using System.Activities;
using System.Activities.Presentation.Model;
using System.Activities.Statements;
using System.ComponentModel;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Windows;
using UiPath.Studio.Activities.Api.Wizards;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Activities.Design.ActivityFactory;
using UiPath.Shared.Activities.Services;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.Wizards
{
    /// <summary>
    /// Registered in the Business category as a Studio wizard; all work is set up in the
    /// constructor's delegate.
    /// </summary>
    [Category("Business")]
    internal class DataScrapingWizard : WizardBase
    {
        /// <summary>
        /// Services are resolved once per class and shared by the wizard delegate and the static
        /// helpers.
        /// </summary>
        private static readonly IDriverService s_driverService = ServiceResolver.Instance.Get<IDriverService>();
        private static readonly IDriverApplicationService s_applicationService = ServiceResolver.Instance.Get<IDriverApplicationService>();

        public DataScrapingWizard()
        {
            // The delegate does its work synchronously and returns a completed Task, true when an
            // activity was inserted.
            RunWizardWithContainerAsync = (executionContext) =>
            {
                ModelItem container = executionContext.GetInsertionContainer();
                ModelItemCollection collection = GetCollection(container);
                // Returns false without changes when the insertion container is not a Sequence or
                // has no Activities collection.
                if (collection == null)
                {
                    return Task.FromResult(false);
                }

                // A null parent means there is no enclosing application card, so RunStaticWizard
                // is asked to create a scope.
                var parentActivity = collection.GetParentActivity<NApplicationCard>();

                // The placeholder is added before the wizard runs, so RunStaticWizard has a
                // ModelItem inside the tree and can find an enclosing card from it.
                ModelItem addedContainer = collection.Add(new NExtractData { DisplayName = UiPath_UIAutomationNext.ActivityNameExtractData });
                Activity addedActivity = null;
                try
                {
                    addedActivity = RunStaticWizard(addedContainer, out _, parentActivity == null);
                }
                catch (Exception)
                {
                    collection.Remove(addedContainer);
                    throw;
                }

                // When the dialog is cancelled the placeholder is removed from the collection.
                if (addedActivity == null)
                {
                    collection.Remove(addedContainer);
                    return Task.FromResult(false);
                }

                // Here the wizard returned a new card wrapping the edited NExtractData, so the
                // placeholder is swapped for that card.
                if (parentActivity == null)
                {
                    collection.Remove(addedContainer);
                    collection.Add(addedActivity);
                }

                return Task.FromResult(true);
            };
        }

        /// <summary>
        /// driverTargetNode stays null unless the dialog is accepted. The return value is null when
        /// the dialog is cancelled, otherwise the edited activity or, with createScope, a new card
        /// wrapping it.
        /// </summary>
        public static Activity RunStaticWizard(ModelItem modelItem, out object driverTargetNode, bool createScope = false)
        {
            if (modelItem is null)
            {
                throw new ArgumentNullException(nameof(modelItem));
            }

            driverTargetNode = null;

            var window = new DataScrapingWizardWindow(modelItem);

            if (window.ShowDialog() == true)
            {
                IUiNodeX driverWindow = s_driverService.GetTopParent(window.ViewModel.Target);
                // The application model is created only when a scope is needed, blocking on
                // Task.Run(...).Result; the cast gives null if the result is not a TargetAppModel.
                var windowElement = (createScope ? Task.Run(async () => await s_applicationService.CreateApplicationAsync(driverWindow)).Result : null) as TargetAppModel;

                Activity activity = modelItem.GetCurrentValue() as Activity;

                ITargetAnchorable nextLink = null;
                // Only browser targets get the next-link prompt and, when wrapped, background
                // interaction mode.
                var isBrowser = s_driverService.IsBrowser(window.ViewModel.Target);

                if (isBrowser)
                {
                    NApplicationCard applicationCard = null;
                    if (createScope)
                    {
                        // This card exists only to give the next-link window a target application;
                        // a separate card is built for the return value below.
                        applicationCard = WrapInApplicationCard(windowElement, activity, isBrowser);
                    }
                    else
                    {
                        applicationCard = modelItem.GetParentActivityValue<NApplicationCard>();
                    }

                    var indicateNextLinkWindow = new IndicateNextLinkWindow(applicationCard, modelItem);
                    if (indicateNextLinkWindow.ShowDialog() == true)
                    {
                        nextLink = indicateNextLinkWindow.NextLink;
                    }
                }


                // Null when the view model has no target descriptor.
                driverTargetNode = window.ViewModel.TargetDescriptorElement?.NodeX;

                // The table descriptor's element is preferred; the target descriptor's element is
                // used only when the table's is missing or not ITargetAnchorable.
                var target = window.ViewModel.TableDescriptor?.Element as ITargetAnchorable ?? window.ViewModel.TargetDescriptorElement?.Element as ITargetAnchorable;

                // The model item is updated before wrapping, so the activity placed in the card
                // already carries the new values.
                UpdateActivity(modelItem, window.ViewModel, target, nextLink);

                if (createScope)
                {
                    return WrapInApplicationCard(windowElement, activity, isBrowser);
                }

                return activity;

            }

            return null;
        }

        /// <summary>
        /// Creates a card from NApplicationCardFactory and sets its TargetApp. If the factory's
        /// body is already a Sequence it is reused, otherwise a new one named Do is made, and the
        /// activity is appended to it.
        /// </summary>
        private static NApplicationCard WrapInApplicationCard(ITargetApp windowElement, Activity activity, bool isBrowser)
        {
            NApplicationCard toReturn = new NApplicationCardFactory().CreateActivity();
            toReturn.TargetApp = windowElement.ToTargetApp();
            if (isBrowser)
            {
                toReturn.InteractionMode = NInteractionMode.Background;
            }

            Sequence sequence = (toReturn.Body.Handler as Sequence) ?? new Sequence { DisplayName = UiPath_UIAutomationNext.Do };
            sequence.Activities.Add(activity);
            toReturn.Body.Handler = sequence;
            return toReturn;
        }

        private static void UpdateActivity(ModelItem modelItem, Design.ViewModels.DataScrapingWizardViewModel viewModel, ITargetAnchorable target, ITargetAnchorable nextLink)
        {
            // All five properties are set in one editing scope, so they commit together when
            // Complete is called; a throw before Complete leaves none of them applied.
            using (ModelEditingScope editingScope = modelItem.BeginEdit())
            {
                modelItem.Properties[nameof(NExtractData.Target)].SetValue(target);
                modelItem.Properties[nameof(NExtractData.ExtractMetadata)].SetValue(ArgumentFactoryHelper.CreateLiteralArgument(viewModel.GetSanitizedXmlMetadata()));
                modelItem.Properties[nameof(NExtractData.MaximumResults)].SetValue(ArgumentFactoryHelper.CreateLiteralArgument(viewModel.MaximumResults));
                modelItem.Properties[nameof(NExtractData.NextLink)].SetValue(nextLink);
                // ContinueOnError is always written as a literal true, whatever was chosen in the
                // wizard.
                modelItem.Properties[nameof(NExtractData.ContinueOnError)].SetValue(ArgumentFactoryHelper.CreateLiteralArgument(true));
                editingScope.Complete();
            }
        }

        /// <summary>
        /// Returns the Activities collection only for a Sequence item; any other container, or
        /// null, gives null.
        /// </summary>
        private ModelItemCollection GetCollection(ModelItem modelItem)
        {
            if (modelItem is null || modelItem.ItemType != typeof(Sequence))
            {
                return null;
            }

            return modelItem.Properties.Find("Activities")?.Collection;
        }
    }
}
