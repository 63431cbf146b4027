/*
 * Turns start-with-Windows on or off by writing or deleting a small batch file in the user's
 * Startup folder, then records the choice as JSON in Config.txt in the app's base directory. That
 * file is separate from the Config.txt in local application data that Controller uses for version
 * data.
 */
using Newtonsoft.Json;
using Recekon.Models;
using System;
using System.IO;
using System.Reflection;

namespace Recekon.Controllers
{
    public class StartUpController
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public static log4net.ILog Log { get => log;}

        /// <summary>
        /// Turning the option off when the batch file is missing only records the choice. Any error
        /// is logged and not rethrown, so callers cannot tell that it failed.
        /// </summary>
        public void EnableOrDisableStartUp(bool needAutoRunWithWindows)
        {
            try
            {
                if (needAutoRunWithWindows)
                {
                    CreateFileStartUp();
                } 
                else if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Startup).Trim() + "\\Startup.Recekon.bat"))
                {
                    File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.Startup).Trim() + "\\Startup.Recekon.bat");                    
                }

                // Not reached when CreateFileStartUp fails, since that method logs and rethrows.
                SaveStatusStartUpInSetting(needAutoRunWithWindows);
            } catch (Exception e)
            {
                Controller.log.Error("Start up with win " + e);
            }
        }

        private void CreateFileStartUp()
        {
            try
            {
                StreamWriter writerFileStartUp = new StreamWriter(Environment.GetFolderPath(Environment.SpecialFolder.Startup).Trim() + "\\Startup.Recekon.bat");
                writerFileStartUp.WriteLine("@echo off");
                // The cd /d is needed so the relative Recekon.exe resolves, also from another drive;
                // a path with spaces is unquoted.
                writerFileStartUp.WriteLine("cd /d " + Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                // Starts the exe only if it is present, so after the install is moved the batch
                // file does nothing.
                writerFileStartUp.WriteLine("if exist Recekon.exe start Recekon.exe");
                writerFileStartUp.WriteLine("exit");
                writerFileStartUp.Close();
            }
            catch (Exception e)
            {
                Controller.log.Error("Create File Start Up" + e);
                throw;
            }
        }

        public void SaveStatusStartUpInSetting(bool status)
        {
			string configPath = AppDomain.CurrentDomain.BaseDirectory + "Config.txt";
			SettingsRecekon settingsRecekon = new SettingsRecekon(status);
			File.WriteAllText(configPath, JsonConvert.SerializeObject(settingsRecekon));
		}

        public bool GetStatusStartUpInSetting()
        {
            string configPath = AppDomain.CurrentDomain.BaseDirectory + "Config.txt";
            // False when the file is missing; true only when the file exists and its
            // RunWithWindows value is true.
            return File.Exists(configPath) && JsonConvert.DeserializeObject<SettingsRecekon>(File.ReadAllText(configPath)).RunWithWindows;
        }
    }
}
