using System;
using System.Linq;
using System.Net;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services;

/// <summary>
/// The domain that a page's address is registered under: the last two labels of its host, or
/// three under a country code whose second level is a generic one, such as example.co.uk. An IP
/// address or a single-label host, such as localhost, is its own domain.
/// </summary>
internal class DomainParserService : IDomainParserService
{
    private static readonly string[] s_genericSecondLevels = { "ac", "co", "com", "edu", "gob", "gov", "mil", "ne", "net", "or", "org" };

    public string GetRegistrableDomain(string url)
    {
        var host = TryCreateUri(url)?.Host;
        if (string.IsNullOrEmpty(host) || IPAddress.TryParse(host.Trim('[', ']'), out _))
        {
            return string.IsNullOrEmpty(host) ? null : host;
        }

        var labels = host.TrimEnd('.').ToLowerInvariant().Split('.');
        var count = labels.Length >= 3 && labels[labels.Length - 1].Length == 2 && s_genericSecondLevels.Contains(labels[labels.Length - 2]) ? 3 : 2;
        return string.Join(".", labels.Skip(Math.Max(0, labels.Length - count)));
    }

    public string GetRegistrableDomainOrLocalFile(string url)
    {
        var uri = TryCreateUri(url);
        return uri?.IsFile == true ? Uri.UnescapeDataString(uri.Segments.Last()) : GetRegistrableDomain(url);
    }

    /// <summary>
    /// An address without a scheme is taken as a web one; a local path as a file.
    /// </summary>
    private static Uri TryCreateUri(string url)
    {
        if (string.IsNullOrWhiteSpace(url))
        {
            return null;
        }

        url = url.Trim();
        if (Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.IsFile || !string.IsNullOrEmpty(uri.Host)))
        {
            return uri;
        }

        return Uri.TryCreate("http://" + url, UriKind.Absolute, out uri) ? uri : null;
    }
}
