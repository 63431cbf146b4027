/*
 * Checks that enabling start with Windows writes Startup.Recekon.bat into the user's Startup
 * folder, with a cd to the program folder and a start of Recekon.exe, that disabling deletes it,
 * and that GetStatusStartUpInSetting reports true and then false.
 */
using Recekon.Controllers;
using System;
using System.IO;
using Xunit;

namespace Recekon.Tests
{
    public class StartUpControllerTests
    {
        [Fact]
        public void StartWithWindowsWritesAndRemovesTheBatchFile()
        {
            // Trim removes any surrounding whitespace from the folder path before the file name is
            // appended.
            string batchFile = Environment.GetFolderPath(Environment.SpecialFolder.Startup).Trim() + "\\Startup.Recekon.bat";
            var startUpController = new StartUpController();

            startUpController.EnableOrDisableStartUp(true);
            Assert.True(File.Exists(batchFile));
            Assert.Contains("start Recekon.exe", File.ReadAllText(batchFile));
            // The drive switch, so the cd also works when the program is on another drive.
            Assert.Contains("cd /d " + Path.GetDirectoryName(typeof(StartUpController).Assembly.Location), File.ReadAllText(batchFile));
            Assert.True(startUpController.GetStatusStartUpInSetting());

            startUpController.EnableOrDisableStartUp(false);
            Assert.False(File.Exists(batchFile));
            Assert.False(startUpController.GetStatusStartUpInSetting());
        }
    }
}
