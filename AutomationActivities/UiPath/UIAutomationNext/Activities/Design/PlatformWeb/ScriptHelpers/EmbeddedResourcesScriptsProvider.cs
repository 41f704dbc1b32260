using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ScriptHelpers;

/// <summary>
/// Reads the selection helper scripts that ship as embedded resources of this assembly. A script
/// whose resource is not embedded is logged and read as empty.
/// </summary>
internal class EmbeddedResourcesScriptsProvider : IScriptProvider
{
    private const string ResourcePrefix = "UiPath.UIAutomationNext.Activities.Design";
    private const string HelperScriptsBundle = "selectionHelper.js";
    private const string WebViewHostScript = "webViewHost.js";

    private readonly IBaseLogger _logger;

    public EmbeddedResourcesScriptsProvider(IBaseLogger logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// The bundles injected into a browser page: the selection helper bundle alone.
    /// </summary>
    public Task<string[]> GetScriptsAsync()
    {
        var bundle = GetHelperScriptsBundle();
        return Task.FromResult(string.IsNullOrEmpty(bundle) ? Array.Empty<string>() : new[] { bundle });
    }

    public string GetHelperScriptsBundle() => ReadScript(HelperScriptsBundle);

    public string GetWebViewHostScript() => ReadScript(WebViewHostScript);

    private string ReadScript(string fileName)
    {
        var asm = typeof(EmbeddedResourcesScriptsProvider).Assembly;
        var resource = asm.GetManifestResourceNames().FirstOrDefault(r => r.StartsWith(ResourcePrefix) && r.EndsWith(fileName, StringComparison.OrdinalIgnoreCase));
        if (resource is null)
        {
            _logger?.Error?.Write($"The script {fileName} is not embedded.");
            return string.Empty;
        }
        using var reader = new StreamReader(asm.GetManifestResourceStream(resource));
        return reader.ReadToEnd();
    }
}
