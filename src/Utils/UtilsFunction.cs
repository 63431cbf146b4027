using Recekon.Properties;
using System.IO;

namespace Recekon.Utils
{
    public class UtilsFunction
    {
        /// <summary>
        /// True when the name is a file in both the INDEX and the DATA folder.
        /// </summary>
        public bool VerifyFileSips(string fileName)
        {
            return File.Exists(Path.Combine(Settings.Default.SipsPathIndex, fileName)) && File.Exists(Path.Combine(Settings.Default.SipsPathData, fileName));
        }
    }
}
