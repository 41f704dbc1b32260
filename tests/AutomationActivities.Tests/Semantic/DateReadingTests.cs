/*
 * Checks that DateTimeHelper.GetDatePossiblePatterns still gives a German month-name pattern after
 * it has first read a date written with English names. The calls run in a separate application
 * domain, inside a MarshalByRefObject, with de-DE set as the thread culture around each call.
 */
using System;
using System.Globalization;
using System.Threading;
using UiPath.Semantic.Activities.Services;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class DateReadingTests
    {
        [Fact]
        public void AfterADateInEnglishNamesADateInTheNamesOfTheSystemCultureIsStillRead()
        {
            // The system culture is read once per application domain, so a German one gets its own.
            var domain = AppDomain.CreateDomain("German system", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // CreateInstanceAndUnwrap builds the object in the new domain and returns a proxy,
                // because the class derives from MarshalByRefObject, so each call below runs over
                // there.
                var system = (GermanSystem)domain.CreateInstanceAndUnwrap(typeof(GermanSystem).Assembly.FullName, typeof(GermanSystem).FullName);

                // The English date must be read first: the test is about what the helper still
                // recognises afterwards.
                Assert.NotEmpty(system.GetDatePossiblePatterns("March 4 2024"));
                Assert.Contains("d MMMM yyyy", system.GetDatePossiblePatterns("4 März 2024"));
            }
            finally
            {
                // Unloading in finally discards the domain, and its culture state with it, even
                // when an assertion fails.
                AppDomain.Unload(domain);
            }
        }

        private sealed class GermanSystem : MarshalByRefObject
        {
            public string[] GetDatePossiblePatterns(string value)
            {
                var culture = Thread.CurrentThread.CurrentCulture;
                // The culture is swapped only for the length of the call and restored in finally,
                // so later work on this thread keeps its own culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    return DateTimeHelper.GetDatePossiblePatterns(value);
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }
    }
}
