/*
 * Checks that two lines written through one LogIO, in a fresh temporary folder, end up in a single
 * file under its tmpLog subfolder.
 */
using System;
using System.IO;
using BELVITOR;
using Xunit;

namespace BELVITOR.Tests
{
    public class LogIOTests
    {
        [Fact]
        public void LinesWrittenAtLevelNoneStayInTheDaysFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "logs-" + Guid.NewGuid().ToString("N"));
            LogIO log = new LogIO(folder, "GUI", ".log", 0, 10, 1, 10, null);
            log.Write("first");
            log.Write("second");
            // Assert.Single fails if the two writes went to separate files.
            Assert.Single(Directory.GetFiles(Path.Combine(folder, "tmpLog")));
        }
    }
}
