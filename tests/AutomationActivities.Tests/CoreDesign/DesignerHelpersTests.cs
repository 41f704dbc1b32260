using System;
using System.Linq;
using UiPath.Core;
using UiPath.Core.Activities;
using UiPath.Core.Activities.Design;
using UiPath.Shared.Activities.Design.Extensions;
using Xunit;

namespace AutomationActivities.Tests.CoreDesign
{
    /// <summary>
    /// It must be public and static for the reflection helper to offer it. Count's accessors must
    /// not appear among its methods.
    /// </summary>
    public static class InjectedSample
    {
        public static int Add(int a, int b) => a + b;

        public static void Split(string text, out string head, ref int count)
        {
            head = text;
        }

        public static int Count { get; set; }
    }

    public class DesignerHelpersTests
    {
        [Fact]
        public void InjectedLibraryOffersItsTypesAndStaticMethods()
        {
            var path = typeof(InjectedSample).Assembly.Location;
            var type = typeof(InjectedSample).FullName;

            Assert.Contains(type, AssemblyReflectionHelper.GetPublicTypes(path));
            // out and ref are kept in the signature, and type names are short ('Int32').
            Assert.Equal(new[] { "Int32 Add(Int32 a, Int32 b)", "Void Split(String text, out String head, ref Int32 count)" },
                AssemblyReflectionHelper.GetPublicStaticMethodSignatures(path, type));
            // Index 1 refers to the second entry of the signature list above.
            Assert.Equal("Split", AssemblyReflectionHelper.GetMethodName(path, type, 1));
        }

        [Fact]
        public void LibraryThatFailsToLoadKeepsTheFailureAndOffersNothing()
        {
            // No file exists at this random path. The load failure is kept in LoadException rather
            // than thrown.
            var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".dll");

            Assert.NotNull(AssemblyReflectionHelper.GetCachedAssembly(path).LoadException);
            Assert.Empty(AssemblyReflectionHelper.GetPublicTypes(path));
        }

        [Fact]
        public void ActiveXTypeInfoGivesMethodsInvokeTypesAndCustomTypes()
        {
            // JSON with single quotes. Caption has no InvokeType, while Navigate's Direction Out
            // is listed but not shown in its signature.
            const string info = "{'Methods':[{'Name':'Navigate','ReturnType':'Void','Parameters':[{'Name':'url','Type':'System.String'},{'Name':'status','Type':'System.Int32','Direction':'Out'}]}," +
                                "{'Name':'Caption','InvokeType':'PropertyGet','ReturnType':'String'}],'CustomTypes':[{'Name':'Point'}]}";

            Assert.Equal(new[] { "Void Navigate(System.String url, System.Int32 status)", "String Caption()" }, ActiveXTypeInfoHelper.GetActiveXMethods(info));
            Assert.Equal("Caption", ActiveXTypeInfoHelper.GetMethodName(1, info));
            // A method with no InvokeType counts as Method.
            Assert.Equal(InvokeType.Method, ActiveXTypeInfoHelper.GetMethodInvokeType(0, info));
            Assert.Equal(InvokeType.PropertyGet, ActiveXTypeInfoHelper.GetMethodInvokeType(1, info));
            Assert.Contains("\"Point\"", ActiveXTypeInfoHelper.GetCustomTypes(info));
        }

        [Fact]
        public void TextsAreMadeSafeForTheWorkflowAndItsPaths()
        {
            // A control character is replaced by the given text, or removed by default. The
            // emoji's surrogate pair is kept.
            Assert.Equal("a*b", "a\u0001b".CleanInvalidXmlChars("*"));
            Assert.Equal("ab\U0001F600", "a\u0000b\U0001F600".CleanInvalidXmlChars());
            // A path containing a space is quoted. One without a space is returned as it is.
            Assert.Equal("\"C:\\Program Files\\saplogon.exe\"", @"C:\Program Files\saplogon.exe".EscapeFilePath());
            Assert.Equal(@"C:\sap\saplogon.exe", @"C:\sap\saplogon.exe".EscapeFilePath());
        }

        [Fact]
        public void OnlyDriverErrorsOfTheInterfaceFacilityCarryAMessageForTheUser()
        {
            // unchecked is needed because these hex values exceed int.MaxValue. 0x000402E3 differs
            // from the accepted code only in its top bit, so the whole value counts, not the low
            // word alone.
            Assert.True(unchecked((int)0x800402E3).IsUiPathErrorCode());
            Assert.False(unchecked((int)0x80040154).IsUiPathErrorCode());
            Assert.False(unchecked((int)0x80004005).IsUiPathErrorCode());
            Assert.False(0x000402E3.IsUiPathErrorCode());
        }
    }
}
