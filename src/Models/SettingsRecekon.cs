/*
 * JSON shape of the start-with-Windows choice that StartUpController saves and reads.
 */
namespace Recekon.Models
{
    public class SettingsRecekon
    {
        public bool RunWithWindows { get; set; }

        public SettingsRecekon(bool RunWithWindows)
        {
            this.RunWithWindows = RunWithWindows;
        }
    }
}
