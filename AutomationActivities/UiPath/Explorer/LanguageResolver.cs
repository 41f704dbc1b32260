using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.IO;

namespace UiPath.Explorer
{
    /// <summary>
    /// Picks the UI language from UIPATH_LANGUAGE, then the current UI culture, then English, and
    /// applies it to the whole process.
    /// </summary>
    public class LanguageResolver
    {
        private static readonly CultureInfo _defaultLanguage = CultureInfo.GetCultureInfo("en");

        private const string UiPathLanguageEnvironmentVariable = "UIPATH_LANGUAGE";

        private readonly Func<string> _getEnvironmentLanguage;

        public LanguageResolver() : this(GetEnvironmentLanguage)
        {
        }

        //for testing purposes
        public LanguageResolver(Func<string> getEnvironmentLanguage)
        {
            _getEnvironmentLanguage = getEnvironmentLanguage;
        }

        private static string GetEnvironmentLanguage()
        {
            // A user-level value wins over a machine-level one; null when neither is set.
            return Environment.GetEnvironmentVariable(UiPathLanguageEnvironmentVariable, EnvironmentVariableTarget.User) ??
                   Environment.GetEnvironmentVariable(UiPathLanguageEnvironmentVariable, EnvironmentVariableTarget.Machine);
        }

        /// <summary>
        /// Gets the preferred language based on the UIPATH_LANGUAGE environment variable.
        /// Defaults to the current culture, if the preferred language is not present.
        /// </summary>
        /// <returns>If the preferred language is available, returns the proper CultureInfo.
        /// Defaults to English.</returns>
        public CultureInfo GetPreferredLanguage()
        {
            var lang = null as string;
            try
            {
                // Any failure reading the setting is logged and treated like an unset value, so
                // resolution still falls through to the system language.
                lang = _getEnvironmentLanguage();
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
            }

            var asm = typeof(LanguageResolver).Assembly;

            var resolvedLanguage = Resolve(asm, lang);
            if (resolvedLanguage != null)
                return resolvedLanguage;


            // Also reached when the variable is unset, so lang may be empty in this message.
            Trace.TraceError("Found an unsupported language in UIPATH_LANGUAGE : " + lang + ".");
            // Only the two-letter code is tried, e.g. "de" from "de-AT".
            lang = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

            resolvedLanguage = Resolve(asm, lang);
            if (resolvedLanguage != null)
                return resolvedLanguage;

            return _defaultLanguage;
        }

        /// <summary>
        /// The culture that UIPATH_LANGUAGE names, when it names a supported one; false when it is
        /// unset or unsupported.
        /// </summary>
        public bool TryGetEnvironmentCultureInfo(out CultureInfo cultureInfo)
        {
            var lang = null as string;
            try
            {
                lang = _getEnvironmentLanguage();
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
            }

            cultureInfo = Resolve(typeof(LanguageResolver).Assembly, lang);
            return cultureInfo != null;
        }

        private CultureInfo Resolve(Assembly asm, string lang)
        {
            if (lang == null)
                return null;

            CultureInfo resolvedLanguage;
            try
            {
                // Unknown names such as "xx-YY" throw here and count as unsupported.
                resolvedLanguage = CultureInfo.GetCultureInfo(lang);
            }
            catch (CultureNotFoundException)
            {
                return null;
            }
            Assembly satelliteAssembly;


            try
            {
                // A culture counts only if a satellite resource assembly exists for it; a missing
                // file means no translation.
                satelliteAssembly = asm.GetSatelliteAssembly(resolvedLanguage);
            }
            catch (FileNotFoundException)
            {
                return null;
            }

            return satelliteAssembly == null ? null : resolvedLanguage;
        }

        /// <summary>
        /// Applies the resolved preferred language for the entire App Domain.
        /// Defaults to the current culture, if the preferred language is not present.
        /// </summary>
        /// <returns>True if successfull, otherwise False (or an exception is thrown).
        /// Defaults to English.</returns>
        public bool ApplyLanguage()
        {
            var language = GetPreferredLanguage();
            return ApplyLanguage(language);
        }

        public bool ApplyLanguage(CultureInfo language)
        {
            try
            {
                //Invariant culture is required for the selector generation
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                CultureInfo.CurrentUICulture = language;
                // The defaults cover threads created later; the two lines above cover only the
                // calling thread.
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
                CultureInfo.DefaultThreadCurrentUICulture = language;
                return true;
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
            }

            return false;
        }
    }
}
