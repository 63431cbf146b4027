using Recekon.Controllers;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Recekon.Tests
{
    public class FileControllerTests
    {
        /// <summary>
        /// The folder sits at the top of the first ready drive, which the search reads before it
        /// descends, so the search ends there.
        /// </summary>
        [Fact]
        public void FindsTheSipsFolderByItsNameInAnyLetterCase()
        {
            string name = "RecekonSips" + Guid.NewGuid().ToString("N");
            string folder = Path.Combine(DriveInfo.GetDrives().First(drive => drive.IsReady).Name, name);
            Directory.CreateDirectory(folder);
            try
            {
                Assert.Equal(folder, new FileController().FindSipsFolderInAllDisks(name.ToUpperInvariant()));
            }
            finally
            {
                Directory.Delete(folder);
            }
        }
    }
}
