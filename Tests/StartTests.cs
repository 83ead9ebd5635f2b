using System;
using System.IO;
using Xunit;

namespace ElvaTra.Tests
{
    public class StartTests
    {
        /// <summary>
        /// The export's remaining time reads as minutes:seconds, and log lines reach the log file.
        /// </summary>
        [Fact]
        public void LeftTimeAndLog()
        {
            Assert.Equal("1:30", AppUtils.GetLeftTime(new DateTime().AddMilliseconds(90000)));
            Assert.Equal("0:05", AppUtils.GetLeftTime(new DateTime().AddSeconds(5)));

            string line = "test line " + Guid.NewGuid();
            PrineraLog.AddLog(line);
            Assert.Contains(line, File.ReadAllText(PrineraLog.LogPath));
        }
    }
}
