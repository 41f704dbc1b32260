using System.IO;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Core
{
    public class FileSystemServiceTests
    {
        private readonly FileSystemService _service = new FileSystemService();

        [Fact]
        public void ATempFileIsCreatedWrittenListedAndDeleted()
        {
            // '{0}' is filled in to make the name unique. With true, the file already exists when
            // the call returns.
            var path = _service.GetTempFileName("core-{0}.txt", true);
            Assert.True(_service.FileExists(path));
            Assert.StartsWith("core-", Path.GetFileName(path));

            Assert.True(_service.TryWriteAllText(path, "text"));
            Assert.True(_service.TryReadAllText(path, out var text));
            Assert.Equal("text", text);
            // The pattern is the exact file name, so the only match is the file itself.
            Assert.True(_service.TryGetFiles(Path.GetDirectoryName(path), Path.GetFileName(path), out var files));
            Assert.Equal(new[] { path }, files);

            Assert.True(_service.TryDeleteFile(path));
            Assert.False(_service.TryReadAllText(path, out _));
        }

        [Fact]
        public void FailuresAreAnsweredInsteadOfThrown()
        {
            // The folder does not exist, so each call below fails and reports false without
            // throwing.
            var missing = Path.Combine(Path.GetTempPath(), "core-missing-folder", "x");

            Assert.False(_service.TryGetFiles(missing, "*", out _));
            Assert.False(_service.TryDeleteDirectory(missing, true));
            Assert.False(_service.TryWriteAllBytes(missing, new byte[1]));
            // A NUL character is not valid in a file name, so the answer is null.
            Assert.Null(_service.GetFileNameSafe("a\0b"));
        }
    }
}
