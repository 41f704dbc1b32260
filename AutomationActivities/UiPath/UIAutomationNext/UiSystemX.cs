/*
 * Wraps an IUiSystem so it can start an interactive application and then release the system.
 * StartInteractiveApplication builds the argument string, calls the wrapped system, wraps any
 * returned node in a UiNodeX and passes COM errors to ThrowFriendly. Dispose runs Release at most
 * once. Release detaches the cancel handler and hands the system back to UiFactory, tracing COM
 * errors instead of throwing them.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext
{
    internal class UiSystemX : IUiSystemX
    {
        private readonly IUiSystem _uiSystem;
        private readonly IUiNodeEvents_CancelEventHandler _eventHandler;
        private bool _disposed;

        public UiSystemX(IUiSystem uiSystem)
        {
            _uiSystem = uiSystem;
        }

        public IUiNodeX StartInteractiveApplication(IStartApplicationRequest request)
        {
            // Without a wrapped system nothing can start, and callers get null, just as when the
            // system returns no node.
            if (_uiSystem == null)
            {
                return null;
            }

            try
            {
                var arguments = request.Arguments;

                var startFlags = StartApplicationFlags.None;

                // Blank arguments go through unchanged and keep the None startFlags. Non-blank ones are
                // prefixed with the quoted file path.
                if (!string.IsNullOrWhiteSpace(arguments))
                {
                    arguments = FormatArguments(request.FilePath, request.Arguments);
                    startFlags = StartApplicationFlags.HasArguments;
                }

                var uiNode = _uiSystem.StartInteractiveApplication(request.Selector, request.FilePath, arguments, startFlags);

                if (uiNode == null)
                {
                    return null;
                }

                var nodeX = new UiNodeX(uiNode);

                return nodeX;
            }
            catch (COMException e)
            {
                // If ThrowFriendly returns without throwing, control falls through to the null
                // return below.
                e.ThrowFriendly();
            }

            return null;
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            // The flag is set before Release, so a second Dispose returns early even when the
            // first Release reported failure.
            _disposed = true;

            Release();
        }

        private bool Release()
        {
            if (_uiSystem == null)
            {
                return false;
            }

            try
            {
                ((IUiNodeEvents_Event)_uiSystem).Cancel -= _eventHandler;
                UiFactory.Instance.Release(_uiSystem);
                return true;
            }
            catch (COMException e)
            {
                e.Trace();
                return false;
            }
        }

        private static string FormatArguments(string filePath, string arguments)
        {
            arguments = arguments.Trim();
            // Example: the arguments C:\My Docs\a.txt are unquoted, contain a space and name an
            // existing file, so they become "C:\My Docs\a.txt". With filePath app.exe the result
            // is "app.exe" "C:\My Docs\a.txt". Arguments that start or end with a quote, have no
            // space, or don't resolve to an existing file stay merely trimmed.
            if (!arguments.StartsWith("\"") && !arguments.EndsWith("\"") && arguments.Contains(" ") && IsArgumentsAFilePath(arguments))
            {
                // needs extra wrapping
                arguments = "\"" + arguments + "\"";
            }
            return "\"" + filePath.Trim() + "\" " + arguments;
        }

        /// <summary>
        /// We need to check if known argument is file path. This happens in the FilePath == fileName + arguments situation.
        /// </summary>
        private static bool IsArgumentsAFilePath(string arguments)
        {
            try
            {
                // GetFullPath resolves a relative path against the current directory. Invalid path
                // characters or any other exception are swallowed and yield false.
                return File.Exists(Path.GetFullPath(arguments));
            }
            catch
            {
            }

            return false;
        }
    }
}
