using System;
using System.IO;
using NLog;
using TachiFox.Commons;
using WelleRex.Models;
using Xunit;

namespace TachiFox.Tests
{
    /// <summary>
    /// The start-up's Paths.CreatePaths and Common.InitCommon step lays out the data folder the
    /// later jobs use; the trace goes where the support package looks for it.
    /// </summary>
    public class CommonTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "tachifox-common-" + Guid.NewGuid().ToString("N")) + "/";

        public void Dispose()
        {
            LogManager.Configuration = null;
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }

        [Fact]
        public void StartUp_InitCommon_LaysOutTheDataFolderAndTheTrace()
        {
            Directory.CreateDirectory(_dir);
            Paths paths = Paths.CreatePaths(_dir);

            Assert.True(paths.IsValid && Common.CreateCommon(paths).InitCommon(), paths.ErrorMessage);

            foreach (string folder in Paths.SubFolderNames)
                Assert.True(Directory.Exists(paths.DataPath + folder), folder);
            foreach (string picture in new[] { "Tachifox_logo.png", "Routiers.png", "Lenken.png", "Arbeit.png", "Bereitschaft.png", "Ruhe.png" })
                Assert.True(File.Exists(paths.PDFPath + "PIC\\" + picture), picture);

            LogManager.GetLogger("CommonTests").Trace("Start");
            LogManager.Flush();
            // The support job collects "*TachiFox-DriverTrace.txt" by the date the name begins with.
            string[] traces = Directory.GetFiles(paths.TracePath, "*TachiFox-DriverTrace.txt");
            Assert.Single(traces);
            Assert.StartsWith(DateTime.Now.ToString("yyyyMMdd"), Path.GetFileName(traces[0]));
        }
    }
}
