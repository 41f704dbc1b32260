/*
 * Records which optional packages and libraries the running project references by searching the
 * referenced assembly list for known file names. Each flag is filled once by whichever Initialize
 * overload runs first. EnableAll forces every flag on regardless of references. If no list is
 * supplied, every flag keeps its current value, which is false unless EnableAll set it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using UiPath.Activities.Contracts;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services
{
    internal class ExternalPackagesService : IExternalPackagesService
    {
        /// <summary>
        /// Set before the status is loaded, so a load that throws is not retried by later
        /// Initialize calls.
        /// </summary>
        public bool IsInitialized { get; private set; }

        public bool IsGoogleSheetsAvailable { get; private set; }

        public bool IsExcelAvailable { get; private set; }

        public bool IsRobotClientAvailable { get; private set; }

        public bool IsOidcClientAvailable { get; private set; }

        public bool IsWordAvailable { get; private set; }

        public bool IsPowerPointAvailable { get; private set; }

        public bool IsPdfLibraryAvailable { get; private set; }

        public bool IsDriverExtensionsAvailable { get; private set; }

        /// <summary>
        /// A null runtime, null robot settings or null assembly list all reach LoadStatus as null,
        /// which leaves the flags unchanged. Exceptions are traced at Error level, not rethrown,
        /// and flags assigned before the failure keep their new values.
        /// </summary>
        public void Initialize(IWorkflowRuntime workflowRuntime)
        {
            if (this.IsInitialized)
            {
                return;
            }

            try
            {
                this.IsInitialized = true;
                this.LoadStatus(workflowRuntime?.RobotSettings?.ReferencedAssemblies);
            }
            catch (Exception e)
            {
                e.Trace(TraceEventType.Error);
            }
        }

        /// <summary>
        /// Behaves like the runtime overload but takes the assembly list directly; either overload
        /// blocks the other once it has run.
        /// </summary>
        public void Initialize(IReadOnlyCollection<string> referencedAssemblies)
        {
            if (this.IsInitialized)
            {
                return;
            }

            try
            {
                this.IsInitialized = true;
                this.LoadStatus(referencedAssemblies);
            }
            catch (Exception e)
            {
                e.Trace(TraceEventType.Error);
            }
        }

        /// <summary>
        /// Does not touch IsInitialized. A later first Initialize call with a non-null list
        /// overwrites these values with the detected ones.
        /// </summary>
        public void EnableAll()
        {
            this.IsRobotClientAvailable = true;
            this.IsOidcClientAvailable = true;
            this.IsGoogleSheetsAvailable = true;
            this.IsExcelAvailable = true;
            this.IsWordAvailable = true;
            this.IsPowerPointAvailable = true;
            this.IsPdfLibraryAvailable = true;
            this.IsDriverExtensionsAvailable = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadStatus(IReadOnlyCollection<string> assemblies)
        {
            // With no list, the flags are not reset, so values set earlier by EnableAll survive.
            if (assemblies is null)
            {
                return;
            }

            this.IsRobotClientAvailable = IsRobotClientAvailableInternal(assemblies);
            this.IsOidcClientAvailable = IsOidcClientAvailableInternal(assemblies);
            this.IsGoogleSheetsAvailable = IsGoogleSheetsAvailableInternal(assemblies);
            this.IsExcelAvailable = IsExcelAvailableInternal(assemblies);
            this.IsWordAvailable = IsWordAvailableInternal(assemblies);
            this.IsPowerPointAvailable = IsPowerPointAvailableInternal(assemblies);
            this.IsPdfLibraryAvailable = IsPdfLibraryAvailableInternal(assemblies);
            this.IsDriverExtensionsAvailable = IsDriverExtensionsAvailableInternal(assemblies);
        }

        /// <summary>
        /// Each check is a case-insensitive substring search anywhere in each entry, so a full path
        /// such as "C:\pkgs\UIPATH.ROBOT.API.DLL" matches. A null entry makes IndexOf throw, and
        /// Initialize catches and traces that exception.
        /// </summary>
        private static bool IsRobotClientAvailableInternal(IEnumerable<string> assemblies) =>
            assemblies.Any(a => a.IndexOf("UiPath.Robot.Api.dll", StringComparison.OrdinalIgnoreCase) != -1);

        private static bool IsOidcClientAvailableInternal(IEnumerable<string> assemblies) =>
            assemblies.Any(a => a.IndexOf("IdentityModel.OidcClient.dll", StringComparison.OrdinalIgnoreCase) != -1);

        private static bool IsGoogleSheetsAvailableInternal(IEnumerable<string> assemblies) =>
            assemblies.Any(a => a.IndexOf("Google.Apis.dll", StringComparison.OrdinalIgnoreCase) != -1);

        private static bool IsExcelAvailableInternal(IEnumerable<string> assemblies) =>
            assemblies.Any(a => a.IndexOf("UiPath.Excel.Activities.Design.dll", StringComparison.OrdinalIgnoreCase) != -1);

        private static bool IsWordAvailableInternal(IEnumerable<string> assemblies) =>
            assemblies.Any(a => a.IndexOf("UiPath.Word.Activities.Design.dll", StringComparison.OrdinalIgnoreCase) != -1);

        private static bool IsPowerPointAvailableInternal(IEnumerable<string> assemblies) =>
            assemblies.Any(a => a.IndexOf("UiPath.Presentations.Activities.Design.dll", StringComparison.OrdinalIgnoreCase) != -1);

        private static bool IsPdfLibraryAvailableInternal(IEnumerable<string> assemblies) =>
            assemblies.Any(a => a.IndexOf("BitMiracle.Docotic.Pdf.dll", StringComparison.OrdinalIgnoreCase) != -1);
                
        private static bool IsDriverExtensionsAvailableInternal(IEnumerable<string> assemblies) =>
            assemblies.Any(a => a.IndexOf("UiPath.DriverExtensions.dll", StringComparison.OrdinalIgnoreCase) != -1);
    }
}
