/*
 * Serves as the abstract base for browser activities. It adds a lazily created browser driver
 * service to the TargetBase services, resolved through the same optional service resolver. Target,
 * InUiElement and OutUiElement are overridden only to hide them from the property grid, and the
 * stored values stay in the base. GetBrowserTab returns the card's main window node, but only
 * while the browser behind it is still live.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Properties;
using UiPath.Core;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Logger;
using System;
using System.Activities;
using System.ComponentModel;
using UiPath.Core.Activities;
using UiPath.UIAutomationNext.Enums;
using UiPath.Robot.Activities.Api;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Exceptions;

namespace UiPath.UIAutomationNext.Activities
{
    public abstract class BrowserActivityBase : TargetBase
    {
        private readonly Lazy<IDriverBrowserService> _driverBrowserService;

        /// Creates an instance using overridable instances of services.
        protected BrowserActivityBase() : this(null) { }

        /// Creates an instance using an overridable service resolver.
        /// The service resolver to use. If `null`, default global instances are used.
        internal BrowserActivityBase(IServiceResolver serviceResolver) : base(serviceResolver)
        {
            // CreateService gets the same resolver as the base, so tests can supply their own
            // driver service.
            _driverBrowserService = CreateService<IDriverBrowserService>(serviceResolver);
        }

        internal IDriverBrowserService BrowserService => _driverBrowserService?.Value;

        /// <summary>
        /// Hidden from the property grid; the getter and setter just forward to the base, so stored
        /// values and validation are unchanged.
        /// </summary>
        [Browsable(false)]
        public override TargetAnchorable Target
        {
            get => base.Target;
            set => base.Target = value;
        }

        [Browsable(false)]
        public override InArgument<UiElement> InUiElement
        {
            get => base.InUiElement;
            set => base.InUiElement = value;
        }

        [Browsable(false)]
        public override OutArgument<UiElement> OutUiElement
        {
            get => base.OutUiElement;
            set => base.OutUiElement = value;
        }

        /// <summary>
        /// Returns null, instead of throwing, when the browser is no longer live. Callers must
        /// handle a missing tab.
        /// </summary>
        internal IUiNodeX GetBrowserTab(IApplicationCardRuntimeData runtimeData)
        {
            if (!BrowserService.IsBrowserLive(runtimeData.MainWindow.NodeX))
            {
                return null;
            }
            return runtimeData.MainWindow.NodeX;
        }

    }
}
