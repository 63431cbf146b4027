/*
 * Version name, version code and SIPS paths that Controller writes to and reads from JSON. With no
 * parameterless constructor, Json.NET fills it through this constructor by matching parameter
 * names to property names.
 */
namespace Recekon.Models
{
    public class Config
    {
        public string applicationApplication { get; set; }

        public int versionCode { get; set; }

        public string sipsPath { get; set; }

        public string sipsName { get; set; }

        public string sipsPathIndex { get; set; }

        public string sipsPathData { get; set; }

        public Config(string applicationApplication, int versionCode, string sipsPath, string sipsName, string sipsPathIndex, string sipsPathData)
        {
            this.applicationApplication = applicationApplication;
            this.versionCode = versionCode;
            this.sipsPath = sipsPath;
            this.sipsName = sipsName;
            this.sipsPathIndex = sipsPathIndex;
            this.sipsPathData = sipsPathData;
        }

    }
}
