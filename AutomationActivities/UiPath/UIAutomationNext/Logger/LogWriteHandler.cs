namespace UiPath.UIAutomationNext.Logger { internal delegate void LogWriteHandler(LogLevel level, string message, string filePath, string memberName, int lineNumber); }
