// Stand-in for the outside native message box (UiPath.NativeMessageBox): its options and results,
// and an error box. No window can be shown here, so the error is written to the trace and
// acknowledged.
using System;
using System.Diagnostics;

namespace UiPath
{
    public static class NativeMessageBox
    {
        [Flags]
        public enum MessageBoxOptions
        {
            None = 0,
            OKCancel = 1,
            YesNo = 2,
            YesNoCancel = 4,
            Information = 8,
            Warning = 16,
            Question = 32,
            Error = 64,
        }

        public enum MessageBoxResult
        {
            None,
            OK,
            Cancel,
            Yes,
            No,
        }

        public static MessageBoxResult ShowError(string text)
        {
            Trace.TraceError(text);
            return MessageBoxResult.OK;
        }
    }
}
