/*
 * Declares access to the current culture and the current UI culture.
 */
using System.Globalization;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IOSCultureInfo
{
    CultureInfo CurrentCulture { get; }

    CultureInfo CurrentUICulture { get; }
}
