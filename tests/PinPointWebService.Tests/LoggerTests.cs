/*
 * Checks that the file logger starts a new numbered file once one is full and removes the
 * lowest-numbered file once the folder grows past its size limit.
 */
using System.IO;
using CartonCheck.Util;
using SocketServer.CommUtil;
using Xunit;

namespace PinPointWebService.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void FullFileMovesOnAndFolderDropsItsOldestFile()
        {
            // Cleared first, so numbering starts again at 00000000.
            string folder = Path.Combine(AppConfigLoaderBase.getProgramPath(), "VelviraLogs", "rotationTest");
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            // 1KB files in a 3KB folder; each message takes about 620 bytes.
            Logger logger = new Logger("rotationTest", 1, 3, Logger.Outputs.LogFile);
            string message = new string('x', 600);
            string workingDirectory = Directory.GetCurrentDirectory();

            for (int i = 0; i < 3; i++) logger.Write(message);
            Assert.True(File.Exists(Path.Combine(folder, "log_00000000.txt")));
            Assert.True(File.Exists(Path.Combine(folder, "log_00000001.txt")));

            // Seven messages, about 4340 bytes, exceed the 3KB folder, so the oldest file goes.
            for (int i = 0; i < 4; i++) logger.Write(message);
            Assert.False(File.Exists(Path.Combine(folder, "log_00000000.txt")));
            Assert.True(File.Exists(Path.Combine(folder, "log_00000001.txt")));
            Assert.True(File.Exists(Path.Combine(folder, "log_00000003.txt")));
            // Writing must not change the process's working directory.
            Assert.Equal(workingDirectory, Directory.GetCurrentDirectory());
        }
    }
}
