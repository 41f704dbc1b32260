using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using UiPath.SAP;
using Xunit;

namespace AutomationActivities.Tests.Sap
{
    public class SapLogWriterTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "sap-log-tests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }

        [Fact]
        public void HostApiQueuesIndirectAccessLogsIntoTheFile()
        {
            var path = Path.Combine(_dir, "logs", "indirect.log");
            using (var hostApi = new SapConnectivitySdkHostApi(new SapLogFileWriter(path), null))
            {
                hostApi.StoreLog("first", global::Sap.LogType.SAPGUI_INDIRECT_ACCESS);
                hostApi.StoreLog("second", global::Sap.LogType.SAPGUI_INDIRECT_ACCESS);
                for (var i = 0; i < 100 && ReadShared(path) != "first\nsecond\n"; i++)
                    Thread.Sleep(50);
            }

            Assert.Equal("first\nsecond\n", ReadShared(path));
        }

        [Fact]
        public void FileWriterTrimsTheOldestLinesAtTheCapAndRefusesMessagesLongerThanAChunk()
        {
            var path = Path.Combine(_dir, "trim.log");
            var writer = new SapLogFileWriter(path, maxFileSize: 40, obsoleteChunkSize: 15);

            // The cap is read from the file on disk, which holds 48 bytes once the fifth line is written:
            // the first 15 bytes go, and the rest of that line with them.
            foreach (var line in new[] { "line 1 ....\n", "line 2 ....\n", "line 3 ....\n", "line 4 ....\n", "line 5 ....\n" })
                Assert.True(writer.Write(line));
            Assert.Equal("line 3 ....\nline 4 ....\nline 5 ....\n", File.ReadAllText(path));

            Assert.False(writer.Write("sixteen bytes..\n"));
            Assert.Equal("line 3 ....\nline 4 ....\nline 5 ....\n", File.ReadAllText(path));
            Assert.Throws<ArgumentException>(() => new SapLogFileWriter(path, maxFileSize: 40, obsoleteChunkSize: 21));
        }

        [Fact]
        public void EndpointWriterReportsAFailedSendWhenNoTokenComesOrTheEndpointIsUnreachable()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = $"http://localhost:{((IPEndPoint)probe.LocalEndpoint).Port}/sap-logs/";
            probe.Stop();
            var api = new Mock<ISapIntegrationApiRunTime>();
            api.Setup(a => a.SapLogEndpointUrl).Returns(url);
            api.Setup(a => a.GetSapLogAccessToken(It.IsAny<bool>())).Throws(new InvalidOperationException("no token"));
            Assert.False(new SapLogEndpointWriter(api.Object).Write("line\n"));

            api.Setup(a => a.GetSapLogAccessToken(It.IsAny<bool>())).Returns(Task.FromResult("token"));
            Assert.False(new SapLogEndpointWriter(api.Object).Write("line\n"));
        }

        private static string ReadShared(string path)
        {
            if (!File.Exists(path))
                return null;
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }
    }
}
